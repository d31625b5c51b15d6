using System;
using System.Drawing;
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

		/// <param name="image">header image across the top; null leaves the header out</param>
		public frmYesNoBox(string caption, Bitmap image, string title, string text, string question, bool firstBoxChecked, string firstBoxText)
		{
			InitializeComponent(image != null ? image.Height : 0);
			this.Text = caption;
			this.pictureBoxHeader.Image = image;
			this.labelTitle.Text = title;
			this.labelText.Text = text;
			this.labelQuestion.Text = question;
			this.checkBoxFirst.Checked = firstBoxChecked;
			this.checkBoxFirst.Text = firstBoxText;
		}

		/// <summary>
		/// Shows the box modally and returns the answer once it is closed.
		/// </summary>
		public YesNoBoxResults getResponse()
		{
			DialogResult result = ShowDialog();
			return new YesNoBoxResults(checkBoxFirst.Checked, result);
		}

		private void InitializeComponent(int top)
		{
			Font font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelText = new System.Windows.Forms.Label();
			this.labelQuestion = new System.Windows.Forms.Label();
			this.checkBoxFirst = new System.Windows.Forms.CheckBox();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.pictureBoxHeader.Location = new System.Drawing.Point(0, 0);
			this.pictureBoxHeader.Size = new System.Drawing.Size(448, top);
			this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = Data.Constants.BLUE_COLOR;
			this.labelTitle.Location = new System.Drawing.Point(8, top + 8);
			this.labelTitle.Size = new System.Drawing.Size(432, 20);
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelText.Font = font;
			this.labelText.Location = new System.Drawing.Point(16, top + 36);
			this.labelText.Size = new System.Drawing.Size(416, 80);
			this.labelQuestion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelQuestion.Location = new System.Drawing.Point(16, top + 120);
			this.labelQuestion.Size = new System.Drawing.Size(416, 16);
			this.checkBoxFirst.Font = font;
			this.checkBoxFirst.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxFirst.Location = new System.Drawing.Point(16, top + 144);
			this.checkBoxFirst.Size = new System.Drawing.Size(416, 16);
			this.buttonYes.BackColor = System.Drawing.Color.White;
			this.buttonYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonYes.Font = font;
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.Location = new System.Drawing.Point(136, top + 176);
			this.buttonYes.Size = new System.Drawing.Size(80, 23);
			this.buttonYes.Text = "Yes";
			this.buttonNo.BackColor = System.Drawing.Color.White;
			this.buttonNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNo.Font = font;
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonNo.Location = new System.Drawing.Point(232, top + 176);
			this.buttonNo.Size = new System.Drawing.Size(80, 23);
			this.buttonNo.Text = "No";
			this.AcceptButton = this.buttonYes;
			this.BackColor = Data.Constants.BACKGROUND_COLOR;
			this.ClientSize = new System.Drawing.Size(448, top + 208);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.buttonNo, this.buttonYes, this.checkBoxFirst, this.labelQuestion,
				this.labelText, this.labelTitle, this.pictureBoxHeader});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
