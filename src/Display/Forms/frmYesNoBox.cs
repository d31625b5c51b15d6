using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Display.Forms
{
	/// <summary>
	/// The answer of a frmYesNoBox: the button pressed and the state of its check box.
	/// </summary>
	public class YesNoBoxResults
	{
		private readonly bool first_box_checked;
		private readonly DialogResult result;

		public YesNoBoxResults(bool first_box_checked, DialogResult result)
		{
			this.first_box_checked = first_box_checked;
			this.result = result;
		}

		public bool FirstBoxChecked
		{
			get { return first_box_checked; }
		}

		/// <summary>
		/// Yes or No, or Cancel when the box was closed without either.
		/// </summary>
		public DialogResult Result
		{
			get { return result; }
		}
	}

	/// <summary>
	/// A box asking a Yes/No question under a title and an explanation, with one check box
	/// (e.g. to turn off what the question is about).
	/// </summary>
	public class frmYesNoBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBoxHeader;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelText;
		private System.Windows.Forms.Label labelQuestion;
		private System.Windows.Forms.CheckBox checkBoxFirst;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <param name="image">header image across the top; null leaves the header out</param>
		public frmYesNoBox(string caption, Bitmap image, string title, string text, string question, bool firstBoxChecked, string firstBoxText)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = caption;
			this.labelTitle.Text = title;
			this.labelText.Text = text;
			this.labelQuestion.Text = question;
			this.checkBoxFirst.Checked = firstBoxChecked;
			this.checkBoxFirst.Text = firstBoxText;

			// The header takes the image's height and moves the rest of the box down by as much.
			if (image != null)
			{
				foreach (Control control in this.Controls)
					control.Top += image.Height;
				this.pictureBoxHeader.Bounds = new Rectangle(0, 0, this.ClientSize.Width, image.Height);
				this.pictureBoxHeader.Image = image;
				this.ClientSize = new Size(this.ClientSize.Width, this.ClientSize.Height + image.Height);
			}
		}

		/// <summary>
		/// Shows the box modally and returns the answer once it is closed.
		/// </summary>
		public YesNoBoxResults getResponse()
		{
			DialogResult result = ShowDialog();
			return new YesNoBoxResults(checkBoxFirst.Checked, result);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelText = new System.Windows.Forms.Label();
			this.labelQuestion = new System.Windows.Forms.Label();
			this.checkBoxFirst = new System.Windows.Forms.CheckBox();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBoxHeader
			// 
			this.pictureBoxHeader.Name = "pictureBoxHeader";
			this.pictureBoxHeader.Size = new System.Drawing.Size(448, 0);
			this.pictureBoxHeader.TabIndex = 6;
			this.pictureBoxHeader.TabStop = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = Data.Constants.BLUE_COLOR;
			this.labelTitle.Location = new System.Drawing.Point(8, 8);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(432, 20);
			this.labelTitle.TabIndex = 5;
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelText
			// 
			this.labelText.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelText.Location = new System.Drawing.Point(16, 36);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(416, 80);
			this.labelText.TabIndex = 4;
			// 
			// labelQuestion
			// 
			this.labelQuestion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelQuestion.Location = new System.Drawing.Point(16, 120);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.Size = new System.Drawing.Size(416, 16);
			this.labelQuestion.TabIndex = 3;
			// 
			// checkBoxFirst
			// 
			this.checkBoxFirst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxFirst.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxFirst.Location = new System.Drawing.Point(16, 144);
			this.checkBoxFirst.Name = "checkBoxFirst";
			this.checkBoxFirst.Size = new System.Drawing.Size(416, 16);
			this.checkBoxFirst.TabIndex = 2;
			// 
			// buttonYes
			// 
			this.buttonYes.BackColor = System.Drawing.Color.White;
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonYes.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonYes.Location = new System.Drawing.Point(136, 176);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(80, 23);
			this.buttonYes.TabIndex = 1;
			this.buttonYes.Text = "Yes";
			// 
			// buttonNo
			// 
			this.buttonNo.BackColor = System.Drawing.Color.White;
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNo.Location = new System.Drawing.Point(232, 176);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(80, 23);
			this.buttonNo.TabIndex = 0;
			this.buttonNo.Text = "No";
			// 
			// frmYesNoBox
			// 
			this.AcceptButton = this.buttonYes;
			this.BackColor = Data.Constants.BACKGROUND_COLOR;
			this.ClientSize = new System.Drawing.Size(448, 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonNo,
																		  this.buttonYes,
																		  this.checkBoxFirst,
																		  this.labelQuestion,
																		  this.labelText,
																		  this.labelTitle,
																		  this.pictureBoxHeader});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmYesNoBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
