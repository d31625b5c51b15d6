/*
 * Shows a modal trial notice whose wording, title and colours depend on whether the trial has
 * expired. The constructor reads the trial state from the UserManager of the passed cleaner, fills
 * the labels and then blocks in ShowDialog until the form goes away. When the trial is over, a
 * one-second timer counts down from the number of days over before the close button is enabled
 * again. The Closing handler refuses to close while that button is disabled. Entering a valid
 * license also closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYCore ;

namespace Display.Forms
{
	public class frmTrial : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies the UserManager that every trial, day-count and license query goes through.
		/// </summary>
		private CleanManager cleaner;
		private Timer timer ;
		/// <summary>
		/// Seconds left before closing is allowed, taken from the days over and lowered by one on
		/// each tick.
		/// </summary>
		private int timer_length;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button buttonCloseWindow;
		private System.Windows.Forms.Button buttonBuyNow;
		private System.Windows.Forms.Button buttonLicenseData;
		private System.Windows.Forms.Label labelDesc;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelTrial;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmTrial(CleanManager cleaner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = "CyberClean (30-Day Trial Version)" ;

			// Build description
			this.cleaner = cleaner ;
			labelDesc.Text = this.buildDescription(this.cleaner.UserManager.isBeyondTrialPeriod()) ;
			labelTrial.Text = "You are on day " + this.cleaner.UserManager.getDaysUsed() + " of your " + this.cleaner.UserManager.TrialPeriod + "-day trial period." ;

			// Timer is used to give user a delay before window closes
			timer = new Timer();
			timer.Interval = 1000;
			timer.Tick += new EventHandler(this.timer_Tick);
			// Example: 3 days over makes the button show 3, 2, then 1, and the fourth tick
			// re-enables it, roughly four seconds in all.
			timer_length = cleaner.UserManager.getDaysOver();

			// Alerts user when trial period is over
			if (cleaner.UserManager.isBeyondTrialPeriod())
			{
				this.labelTrial.ForeColor = Color.DarkRed ;
				this.labelTitle.Text = "Your trial period has expired!" ;
				this.labelTitle.ForeColor = Color.DarkRed ;
				// Disabling this button also blocks closing by any other route, because
				// frmTrial_Closing cancels while it is disabled.
				buttonCloseWindow.Enabled = false ;
				timer.Start() ;
			}
			else
				this.labelTitle.Text = "CyberClean Trial Notice" ;

			// The dialog is shown from inside the constructor, so constructing the form does not
			// return until the user closes it.
			ShowDialog();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTrial));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelDesc = new System.Windows.Forms.Label();
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonCloseWindow = new System.Windows.Forms.Button();
			this.buttonBuyNow = new System.Windows.Forms.Button();
			this.buttonLicenseData = new System.Windows.Forms.Button();
			this.labelTrial = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(464, 40);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// labelDesc
			// 
			this.labelDesc.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDesc.Location = new System.Drawing.Point(16, 80);
			this.labelDesc.Name = "labelDesc";
			this.labelDesc.Size = new System.Drawing.Size(424, 136);
			this.labelDesc.TabIndex = 1;
			this.labelDesc.Text = "label1";
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(108)));
			this.labelTitle.Location = new System.Drawing.Point(8, 48);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(432, 24);
			this.labelTitle.TabIndex = 2;
			this.labelTitle.Text = "label2";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonCloseWindow
			// 
			this.buttonCloseWindow.BackColor = System.Drawing.Color.White;
			this.buttonCloseWindow.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonCloseWindow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCloseWindow.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCloseWindow.Location = new System.Drawing.Point(328, 256);
			this.buttonCloseWindow.Name = "buttonCloseWindow";
			this.buttonCloseWindow.Size = new System.Drawing.Size(112, 23);
			this.buttonCloseWindow.TabIndex = 3;
			this.buttonCloseWindow.Text = "Close Window";
			this.buttonCloseWindow.Click += new System.EventHandler(this.buttonCloseWindow_Click);
			// 
			// buttonBuyNow
			// 
			this.buttonBuyNow.BackColor = System.Drawing.Color.White;
			this.buttonBuyNow.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonBuyNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonBuyNow.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonBuyNow.Location = new System.Drawing.Point(168, 256);
			this.buttonBuyNow.Name = "buttonBuyNow";
			this.buttonBuyNow.Size = new System.Drawing.Size(112, 23);
			this.buttonBuyNow.TabIndex = 4;
			this.buttonBuyNow.Text = "Buy Now";
			this.buttonBuyNow.Click += new System.EventHandler(this.buttonBuyNow_Click);
			// 
			// buttonLicenseData
			// 
			this.buttonLicenseData.BackColor = System.Drawing.Color.White;
			this.buttonLicenseData.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonLicenseData.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonLicenseData.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonLicenseData.Location = new System.Drawing.Point(8, 256);
			this.buttonLicenseData.Name = "buttonLicenseData";
			this.buttonLicenseData.Size = new System.Drawing.Size(112, 23);
			this.buttonLicenseData.TabIndex = 5;
			this.buttonLicenseData.Text = "Enter License Data";
			this.buttonLicenseData.Click += new System.EventHandler(this.buttonLicenseData_Click);
			// 
			// labelTrial
			// 
			this.labelTrial.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTrial.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(108)));
			this.labelTrial.Location = new System.Drawing.Point(8, 216);
			this.labelTrial.Name = "labelTrial";
			this.labelTrial.Size = new System.Drawing.Size(432, 23);
			this.labelTrial.TabIndex = 6;
			this.labelTrial.Text = "label1";
			this.labelTrial.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// frmTrial
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(448, 287);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelTrial,
																		  this.buttonLicenseData,
																		  this.buttonBuyNow,
																		  this.buttonCloseWindow,
																		  this.labelTitle,
																		  this.labelDesc,
																		  this.pictureBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmTrial";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmTrial";
			this.TopMost = true;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTrial_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Builds the body text for the expired case or the still-running case, then appends the
		/// shared purchase and closing paragraphs.
		/// </summary>
		private string buildDescription(bool expired_trial)
		{
			System.Text.StringBuilder trial = new System.Text.StringBuilder(1024) ;
			if (expired_trial)
			{
				trial.Append("Your evaluation period is now over.  If you continue to use ") ;
				trial.Append("CyberClean") ;
				trial.Append(", please purchase the software.\n\n") ;
			}
			else
			{
				trial.Append("Thank you for trying ") ;
				trial.Append("CyberClean") ;
				trial.Append("!  You may trial ") ;
				trial.Append("CyberClean") ;
				trial.Append(" for up to ") ;
				// Inserts the trial length in days as read from UserManager.
				trial.Append(cleaner.UserManager.TrialPeriod) ;
				trial.Append(" days.  After the trial period has ended, you must either purchase the software or delete the program from your computer.  ") ;
				trial.Append("CyberClean") ;
				trial.Append(" is not free software.\n\n") ;
			}

			trial.Append("By purchasing the full version of ") ;
			trial.Append("CyberClean") ;
			trial.Append(", you are legally given the right to use the program after the trial period ends.  You also support future product development.  Updates are guaranteed free for one year from the date of purchase.\n\n") ;

			trial.Append("To order the full version, click the \"Buy Now\" button or visit www.buyatonce.com.  To close this window, click the \"Close Window\" button.") ;

			return trial.ToString() ;
		}

		// Closes active window
		private void buttonCloseWindow_Click(object sender, System.EventArgs e)
		{
			// The button is only clickable once any countdown has finished, so disposing here ends
			// the dialog.
			Dispose() ;
		}

		public void timer_Tick(object sender, System.EventArgs e)
		{
			// Counts down until delay is over
			if (timer_length == 0)
			{
				// At zero, the button's caption is restored, it is enabled, and the timer stops so
				// no further ticks run.
				buttonCloseWindow.Text = "Close Window" ;
				buttonCloseWindow.Enabled = true ;
				timer.Stop() ;
			}
			else
			{
				// The caption shows the current count before it is lowered.
				buttonCloseWindow.Text = timer_length.ToString() ;
				timer_length -- ;
			}

		}

		/// <summary>
		/// Keeps the window open, whether closed by the title bar or any other route, until the
		/// close button has been enabled.
		/// </summary>
		private void frmTrial_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Window cannot close until delay is over
			e.Cancel = !buttonCloseWindow.Enabled ;
		}

		private void buttonLicenseData_Click(object sender, System.EventArgs e)
		{
			// This shows license data entry window
			frmLicenseData vw_license = new frmLicenseData(this.cleaner.UserManager) ;
			// Waits for the license window to close and disposes it before checking the result.
			vw_license.ShowDialog() ;
			vw_license.Dispose() ;
			// Closes this notice only if the license entered made the user licensed.
			if (cleaner.UserManager.isLicensed())
				this.Dispose() ;
		}

		/// <summary>
		/// Opens the help file in the application's startup folder at the purchase topic.
		/// </summary>
		private void buttonBuyNow_Click(object sender, System.EventArgs e)
		{
			// Shows the help topic on how to buy
			Help.ShowHelp(this, Application.StartupPath + @"\cybrhelp.chm", @"how_to_buy.htm") ;
		}

	}
}
