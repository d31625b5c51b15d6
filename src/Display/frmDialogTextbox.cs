/*
 * Shows a modal confirmation of what is about to be deleted. The constructor turns each
 * FileDebrisType into one line of the read-only textbox, tagging folders, and writes the item
 * count into the description label. getResponse then shows the form and reduces the button pressed
 * to a bool. Enter and Escape both press No, because AcceptButton and CancelButton are both
 * buttonNo.
 */
using System;
using System.Drawing;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using CYDebris;

namespace Display
{
	/// <summary>
	/// Lists the files and folders about to be cleaned and asks the user whether to go on.
	/// </summary>
	public class frmDialogTextbox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.TextBox textBoxFiles;
		private System.Windows.Forms.Label labelQuestion;
		private System.Windows.Forms.Button buttonYes;
		private System.Windows.Forms.Button buttonNo;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// files must not be null, as its Length is read; an empty array leaves the box empty and
		/// the count at 0.
		/// </summary>
		public frmDialogTextbox(Bitmap image, string caption, FileDebrisType[] files)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = caption;

			if(image != null)
				this.pictureBox.Image = image;

			// One path a line; children come before the folder that holds them.
			StringBuilder list = new StringBuilder();
			for(int i = 0; i < files.Length; i++)
			{
				list.Append(files[i].ToString());
				// Every line, the last one included, ends in CRLF, the line break a multiline
				// TextBox needs.
				list.Append(files[i].IsADirectory ? "  (folder)\r\n" : "\r\n");
			}
			this.textBoxFiles.Text = list.ToString();
			this.labelDescription.Text = "The following " + files.Length + " files and folders will be permanently deleted:";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.textBoxFiles = new System.Windows.Forms.TextBox();
			this.labelQuestion = new System.Windows.Forms.Label();
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonNo = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(480, 40);
			this.pictureBox.TabIndex = 6;
			this.pictureBox.TabStop = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(102)));
			this.labelTitle.Location = new System.Drawing.Point(8, 40);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(424, 24);
			this.labelTitle.TabIndex = 4;
			this.labelTitle.Text = "Confirm Delete";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelDescription
			// 
			this.labelDescription.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDescription.Location = new System.Drawing.Point(16, 64);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(416, 24);
			this.labelDescription.TabIndex = 3;
			// 
			// textBoxFiles
			// 
			this.textBoxFiles.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBoxFiles.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxFiles.Location = new System.Drawing.Point(16, 88);
			this.textBoxFiles.Multiline = true;
			this.textBoxFiles.Name = "textBoxFiles";
			this.textBoxFiles.ReadOnly = true;
			this.textBoxFiles.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxFiles.Size = new System.Drawing.Size(416, 152);
			this.textBoxFiles.TabIndex = 2;
			this.textBoxFiles.WordWrap = false;
			// 
			// labelQuestion
			// 
			this.labelQuestion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelQuestion.Location = new System.Drawing.Point(16, 248);
			this.labelQuestion.Name = "labelQuestion";
			this.labelQuestion.Size = new System.Drawing.Size(416, 16);
			this.labelQuestion.TabIndex = 5;
			this.labelQuestion.Text = "Do you want to continue?";
			// 
			// buttonYes
			// 
			this.buttonYes.BackColor = System.Drawing.Color.White;
			this.buttonYes.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.buttonYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonYes.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonYes.Location = new System.Drawing.Point(256, 272);
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.Size = new System.Drawing.Size(80, 23);
			this.buttonYes.TabIndex = 1;
			this.buttonYes.Text = "Yes";
			// 
			// buttonNo
			// 
			this.buttonNo.BackColor = System.Drawing.Color.White;
			this.buttonNo.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.buttonNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNo.Location = new System.Drawing.Point(352, 272);
			this.buttonNo.Name = "buttonNo";
			this.buttonNo.Size = new System.Drawing.Size(80, 23);
			this.buttonNo.TabIndex = 0;
			this.buttonNo.Text = "No";
			// 
			// frmDialogTextbox
			// 
			this.AcceptButton = this.buttonNo;
			this.CancelButton = this.buttonNo;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(440, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonNo,
																		  this.buttonYes,
																		  this.labelQuestion,
																		  this.textBoxFiles,
																		  this.labelDescription,
																		  this.labelTitle,
																		  this.pictureBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDialogTextbox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Shows the list and waits for the answer.
		/// </summary>
		/// <returns>true when the user chose Yes, false for No or closing the box</returns>
		public bool getResponse()
		{
			// Closing the box from its title bar gives DialogResult.Cancel, so that also counts as
			// No.
			return (this.ShowDialog() == DialogResult.Yes);
		}
	}
}
