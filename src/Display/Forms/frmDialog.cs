/*
 * Shows a fixed 280 by 64 wait box: one bold centered label fills it, with no control box or
 * taskbar entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Display.Forms
{
	/// <summary>
	/// The wait box shown while the main window counts the debris.
	/// </summary>
	public class frmDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelWait;

		public frmDialog()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.labelWait = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelWait
			// 
			this.labelWait.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelWait.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelWait.ForeColor = Data.Constants.BLUE_COLOR;
			this.labelWait.Name = "labelWait";
			this.labelWait.Text = "Counting debris, please wait...";
			this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmDialog
			// 
			this.BackColor = Data.Constants.BACKGROUND_COLOR;
			this.ClientSize = new System.Drawing.Size(280, 64);
			this.ControlBox = false;
			this.Controls.Add(this.labelWait);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = Data.Constants.TITLE;
			this.ResumeLayout(false);
		}
	}
}
