/*
 * Collects a name, an order number and a license number in a fixed, topmost dialog and hands them
 * to the User passed in for checking. The OK handler alone sets the result. It sets DialogResult
 * to OK only when the check accepts the data, which closes a modally shown form. Cancel and Escape
 * end the dialog through the cancel button instead.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYCore ;

namespace Display.Forms
{
	/// <summary>
	/// Takes the name, order number and license number of a purchase and checks them with the
	/// user's license check.  The window stays open until the data is accepted or the user
	/// cancels; a refused entry leaves the user unlicensed.
	/// </summary>
	public class frmLicenseData : System.Windows.Forms.Form
	{
		/// <summary>
		/// The only object consulted for acceptance; it is stored by the constructor and read only
		/// by the OK handler.
		/// </summary>
		private User user;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelOrderNumber;
		private System.Windows.Forms.Label labelLicenseNumber;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxOrderNumber;
		private System.Windows.Forms.TextBox textBoxLicenseNumber;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmLicenseData(User user)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The caption is set here rather than in the designer code, so it follows the shared
			// title constant.
			this.Text = Data.Constants.TITLE + " License Data" ;
			// Stored as given; it is first used when OK is pressed with well-formed entries.
			this.user = user ;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.labelName = new System.Windows.Forms.Label();
			this.labelOrderNumber = new System.Windows.Forms.Label();
			this.labelLicenseNumber = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.textBoxOrderNumber = new System.Windows.Forms.TextBox();
			this.textBoxLicenseNumber = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.Location = new System.Drawing.Point(8, 16);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(112, 20);
			this.labelName.TabIndex = 6;
			this.labelName.Text = "Name:";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelOrderNumber
			// 
			this.labelOrderNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelOrderNumber.Location = new System.Drawing.Point(8, 48);
			this.labelOrderNumber.Name = "labelOrderNumber";
			this.labelOrderNumber.Size = new System.Drawing.Size(112, 20);
			this.labelOrderNumber.TabIndex = 7;
			this.labelOrderNumber.Text = "Order Number:";
			this.labelOrderNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelLicenseNumber
			// 
			this.labelLicenseNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelLicenseNumber.Location = new System.Drawing.Point(8, 80);
			this.labelLicenseNumber.Name = "labelLicenseNumber";
			this.labelLicenseNumber.Size = new System.Drawing.Size(112, 20);
			this.labelLicenseNumber.TabIndex = 8;
			this.labelLicenseNumber.Text = "License Number:";
			this.labelLicenseNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxName
			// 
			this.textBoxName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxName.Location = new System.Drawing.Point(128, 16);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(208, 20);
			this.textBoxName.TabIndex = 0;
			// 
			// textBoxOrderNumber
			// 
			this.textBoxOrderNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxOrderNumber.Location = new System.Drawing.Point(128, 48);
			this.textBoxOrderNumber.Name = "textBoxOrderNumber";
			this.textBoxOrderNumber.Size = new System.Drawing.Size(208, 20);
			this.textBoxOrderNumber.TabIndex = 1;
			// 
			// textBoxLicenseNumber
			// 
			this.textBoxLicenseNumber.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxLicenseNumber.Location = new System.Drawing.Point(128, 80);
			this.textBoxLicenseNumber.Name = "textBoxLicenseNumber";
			this.textBoxLicenseNumber.Size = new System.Drawing.Size(208, 20);
			this.textBoxLicenseNumber.TabIndex = 2;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonOK.Location = new System.Drawing.Point(144, 120);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.Color.White;
			this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(248, 120);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(88, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmLicenseData
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(352, 155);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.textBoxLicenseNumber,
																		  this.textBoxOrderNumber,
																		  this.textBoxName,
																		  this.labelLicenseNumber,
																		  this.labelOrderNumber,
																		  this.labelName});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLicenseData";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Checks the entered data.  A missing or non-numeric entry is refused before the check;
		/// the window closes only when the check accepts the data.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Trimming means a name of only spaces counts as empty, and spaces around either
			// number do not cause a refusal.
			string name = textBoxName.Text.Trim() ;
			int order_number ;
			long license_number ;
			// The || chain stops at the first failure, and the out values are read only after all
			// three succeed. An order number of 3000000000 overflows int and is refused like text,
			// while the license number accepts anything within long's range.
			if (name.Length == 0 || !int.TryParse(textBoxOrderNumber.Text.Trim(), out order_number) || !long.TryParse(textBoxLicenseNumber.Text.Trim(), out license_number))
			{
				MessageBox.Show("Please enter your name, your order number and your license number.  The order and license numbers contain digits only.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning) ;
				// Returning without setting DialogResult keeps the window open so the entries can
				// be corrected.
				return ;
			}

			// The form only reports the yes or no answer of User's check; it keeps nothing itself.
			if (user.checkLicense(name, order_number, license_number))
			{
				MessageBox.Show("Thank you for purchasing " + Data.Constants.TITLE + "!  Your license data has been accepted.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information) ;
				// Setting DialogResult on a modally shown form closes it and hands OK back to the
				// ShowDialog caller.
				this.DialogResult = DialogResult.OK ;
			}
			else
				MessageBox.Show("The license data you entered is not valid.  Please check your name, order number and license number exactly as they appear in your order confirmation.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error) ;
		}
	}
}
