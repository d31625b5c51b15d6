/*
 * A modal dialog that collects one filter-list entry and returns it as a CookieAddress built from
 * the host and name text boxes. A caller constructs it, either blank or filled from an existing
 * address, then calls getResponse, which shows it, disposes it and returns the stored response.
 * Only the OK handler sets that response, and only when the host text is not blank. Because
 * getResponse disposes the form, each instance answers once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Data;

namespace Display
{
	/// <summary>
	/// Asks for one filter list entry: a host and, optionally, a cookie name, either with
	/// wildcards.  An empty name stands for every cookie of the host; an empty host is refused.
	/// </summary>
	public class frmAddToFilterList : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null unless OK passes the host check, so null tells the caller the dialog was
		/// cancelled or closed.
		/// </summary>
		private CookieAddress response;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelHint;
		private System.Windows.Forms.TextBox textBoxHost;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAddToFilterList(string caption)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = caption;
		}

		/// <summary>
		/// Opens with the entry to edit filled in.
		/// </summary>
		public frmAddToFilterList(CookieAddress address, string caption) : this(caption)
		{
			// The host is edited as its text form; on OK a new HostName is built from that text.
			this.textBoxHost.Text = address.Host.ToString();
			this.textBoxName.Text = address.Name;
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
			this.labelHost = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.labelHint = new System.Windows.Forms.Label();
			this.textBoxHost = new System.Windows.Forms.TextBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelHost
			// 
			this.labelHost.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHost.Location = new System.Drawing.Point(8, 16);
			this.labelHost.Name = "labelHost";
			this.labelHost.Size = new System.Drawing.Size(96, 20);
			this.labelHost.TabIndex = 4;
			this.labelHost.Text = "Domain:";
			this.labelHost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelName
			// 
			this.labelName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelName.Location = new System.Drawing.Point(8, 48);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(96, 20);
			this.labelName.TabIndex = 5;
			this.labelName.Text = "Cookie Name:";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelHint
			// 
			this.labelHint.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelHint.Location = new System.Drawing.Point(16, 76);
			this.labelHint.Name = "labelHint";
			this.labelHint.Size = new System.Drawing.Size(320, 32);
			this.labelHint.TabIndex = 6;
			this.labelHint.Text = "Leave the cookie name empty for every cookie of the domain.  \"*\" stands for any text, e.g. *.example.com.";
			// 
			// textBoxHost
			// 
			this.textBoxHost.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxHost.Location = new System.Drawing.Point(112, 16);
			this.textBoxHost.Name = "textBoxHost";
			this.textBoxHost.Size = new System.Drawing.Size(224, 20);
			this.textBoxHost.TabIndex = 0;
			// 
			// textBoxName
			// 
			this.textBoxName.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxName.Location = new System.Drawing.Point(112, 48);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(224, 20);
			this.textBoxName.TabIndex = 1;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonOK.Location = new System.Drawing.Point(168, 116);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 2;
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
			this.buttonCancel.Location = new System.Drawing.Point(256, 116);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "Cancel";
			// 
			// frmAddToFilterList
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(352, 151);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.textBoxName,
																		  this.textBoxHost,
																		  this.labelHint,
																		  this.labelName,
																		  this.labelHost});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAddToFilterList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the dialog and returns the entered address, or null when it was cancelled.  The
		/// dialog is disposed once answered, which also lets go of the message boxes it owned.
		/// </summary>
		public CookieAddress getResponse()
		{
			this.ShowDialog();
			// The result survives disposal because it lives in a field, not in a control.
			this.Dispose();
			return this.response;
		}

		/// <summary>
		/// An empty domain is refused and the dialog stays open.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Only this check trims; the text passed to HostName below keeps any surrounding
			// spaces.
			if (textBoxHost.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a domain.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			this.response = new CookieAddress(new HostName(textBoxHost.Text), textBoxName.Text);
			// Setting DialogResult closes the modal dialog and lets ShowDialog return.
			this.DialogResult = DialogResult.OK;
		}
	}
}
