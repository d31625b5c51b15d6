/*
 * Shows the live progress and results of a clean run driven by events from a CleanManager. The
 * constructor attaches handlers for start, phase change, block advance, wipe completion, delete
 * completion and end, and Dispose detaches the same set. Each phase resets the progress bar and
 * takes its step and maximum from counts the manager reports, and each block advance steps the bar
 * and recomputes the percent label. Completion results become rows in a three-column list (elapsed
 * time, phase, description), with errors counted and shown in dark red. A one-second timer builds
 * a minutes:seconds string that stamps each row, and the OK button also works as a skip control,
 * told apart only by its text.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Microsoft.Win32;
using System.Text;
using CYCore;
using CleanEvents = CYCore.CleanEvents;
namespace Display
{
	/// <summary>
	/// Summary description for frmStatus.
	/// </summary>
	public class frmStatus : System.Windows.Forms.Form
	{
		/// <summary>
		/// Source of every event this window reacts to; it is also asked for phase item counts in
		/// newPhase and told to skip the wipe from buttonOK_Click.
		/// </summary>
		private CYCore.CleanManager cleaner;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.Label labelProgress;
		private System.Windows.Forms.ColumnHeader columnHeaderDescription;
		private System.Windows.Forms.ListView listViewStatus;
		private System.Windows.Forms.CheckBox checkBoxClose;
		private System.Windows.Forms.Label labelElapsedTime;
		private System.Windows.Forms.ColumnHeader columnHeaderPhase;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.Label labelTotal;
		private System.Windows.Forms.Label labelError;
		private System.Windows.Forms.Label labelTimer;
		private System.Windows.Forms.Button buttonClipboard;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.PictureBox pictureBox1;
		private ArrayList messages;

		/// <summary>
		/// Chains to the other constructor first, so the event subscriptions and timer exist before
		/// the bar maximum and auto-close choice are applied; when auto_close is true the box is
		/// checked and disabled so it cannot be unticked.
		/// </summary>
		public frmStatus(CleanManager cleaner, bool auto_close, int bar_max) : this(cleaner)
		{
			this.progressBar1.Maximum = bar_max;
			this.checkBoxClose.Checked = auto_close;
			this.checkBoxClose.Enabled = !auto_close;
		}

		/// <summary>
		/// Counted by updateTime; elapsed is their formatted text and becomes the first column of
		/// every list row.
		/// </summary>
		private int minutes = 0;
		private int seconds = 0;
		private string elapsed = "0:00";
		/// <summary>
		/// Counts only rows whose error code is neither NONE nor EXCLUDED.
		/// </summary>
		private int error_count = 0;
		System.Timers.Timer ElapsedTime = new System.Timers.Timer();

		public frmStatus(CleanManager cleaner)
		{
			this.cleaner = cleaner;
			this.messages = new ArrayList();
	
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The header image is read from frmMain's resources under this key and cast to Image.
			ResourceManager rm = new ResourceManager(typeof(frmMain));
			this.pictureBox1.Image = (Image)rm.GetObject("pictureBoxMediumHeader.Image"); 

			// Each subscription here has a matching removal in Dispose; a new handler needs both.
			this.cleaner.CleanStart += new EventHandler(cleanStart);
			this.cleaner.NewPhase += new CleanEvents.CleanEventHandler(newPhase);
			this.cleaner.AdvanceBlock += new EventHandler(advanceBlock);
			this.cleaner.WipeComplete += new CleanEvents.WipeCompleteEventHandler(wipeComplete);
			this.cleaner.DeleteComplete += new CleanEvents.DeleteCompleteEventHandler(deleteComplete);
			this.cleaner.CleanEnd += new EventHandler(cleanEnd);
			ElapsedTime.Elapsed += new System.Timers.ElapsedEventHandler(ElapsedTime_Elapsed);
			// Ticks once per second. Each tick adds one second to the elapsed time, which the
			// label shows on this window's thread.
			ElapsedTime.Interval = 1000;
			// The timer starts here, so elapsed time counts from construction, not from
			// CleanStart.
			ElapsedTime.Enabled = true;

			this.labelElapsedTime.Text = "0:00";
			// Default step until a phase sets its own.
			this.progressBar1.Step = Data.Constants.BLOCK_SIZE;
			// The wait cursor stays until cleanEnd restores the default.
			this.Cursor = Cursors.WaitCursor;
			
		}
		
		private void cleanStart(object sender, EventArgs e)
		{
			this.displayMessage("Start Time", DateTime.Now.ToString(), Data.ErrorList.NONE);
		}

		private void cleanEnd(object sender, EventArgs e)
		{
			// Stopping the timer freezes elapsed, so the End Time row carries the final value.
			this.ElapsedTime.Enabled = false;
			// Puts the button back into closing mode in case a skippable phase left it as Skip
			// Wipe.
			this.buttonOK.Text = "OK";
			this.labelStatus.Text = "CyberClean has finished.";
			this.labelProgress.Text = "";
			this.displayMessage("End Time", DateTime.Now.ToString(), Data.ErrorList.NONE);
			this.Cursor = Cursors.Default;
			// With the box unchecked the window stays open until the user clicks OK.
			if(checkBoxClose.Checked)
			{
				this.Close();
			}
		}
		
		/// <summary>
		/// Builds "Cleaning " plus a browser prefix plus a debris phrase; browser values other than
		/// the two cases add no prefix. Most debris cases also set the bar's step and maximum from
		/// the manager's count, so advanceBlock percentages are relative to this phase alone, while
		/// ADDRESSES keeps the previous step and maximum.
		/// </summary>
		private void newPhase(object sender, CleanEvents.CleanInfo c) 
		{
			//Reset the progress bar
			this.progressBar1.Value = 0;
			this.labelProgress.Text = "0% done";
			//Build label status
			StringBuilder statusLabel = new StringBuilder("Cleaning ", 1024);
			switch(c.Browser)
			{
				case Data.BrowserList.IE:
					statusLabel.Append("Internet Explorer's ");
					break;
				case Data.BrowserList.NETSCAPE:
					statusLabel.Append("Netscape's ");
					break;
			}

			switch(c.Debris)
			{
				case Data.DebrisList.CACHE:
					this.progressBar1.Step = Data.Constants.BLOCK_SIZE;
					this.progressBar1.Maximum = this.cleaner.getCacheCount(c.Browser);
					// Only cache and file-debris phases turn the button into a skip control;
					// buttonOK_Click depends on this text.
					this.buttonOK.Text = "Skip Wipe";
					statusLabel.Append("cache...");
					break;
				case Data.DebrisList.ADDRESSES:
					statusLabel.Append("addresses...");
					break;
				case Data.DebrisList.HISTORY:
					this.progressBar1.Step = Data.Constants.BLOCK_SIZE;
					this.progressBar1.Maximum = this.cleaner.getHistoryCount(c.Browser);
					statusLabel.Append("history...");
					break;
				case Data.DebrisList.COOKIES:
					this.progressBar1.Step = Data.Constants.BLOCK_SIZE;
					this.progressBar1.Maximum = this.cleaner.getCookieCount(c.Browser);
					statusLabel.Append("cookies...");
					break;
				case Data.DebrisList.INDEX_DAT:
					this.progressBar1.Step = Data.Constants.BLOCK_SIZE;
					this.progressBar1.Maximum = this.cleaner.getIndexDatCount();
					statusLabel.Append("INDEX.DAT files...");
					break;
				case Data.DebrisList.MY_DEBRIS:
				case Data.DebrisList.COMMAND_LINE:
					this.buttonOK.Text = "Skip Wipe";
					this.progressBar1.Step = Data.Constants.MYDEBRIS_BLOCK_SIZE;
	
					// The count also picks the wording below: exactly 1 gives "the selected
					// file...", any other value the plural.
					this.progressBar1.Maximum = this.cleaner.getFileDebrisCount(true);
	
					if(this.progressBar1.Maximum == 1)
					{
						statusLabel.Append("the selected file...");
					}
					else
					{
						statusLabel.Append("the selected files...");
					}
					break;
			}
			
			this.labelStatus.Text = statusLabel.ToString();
		}

		private void advanceBlock(object sender, EventArgs e)
		{
			// PerformStep adds Step to Value, and ProgressBar clamps Value at Maximum.
			this.progressBar1.PerformStep();
			double val = this.progressBar1.Value;
			double max = this.progressBar1.Maximum;
			// Value/Maximum is rounded to two decimals, then scaled. Example: 30 of 70 gives
			// 0.4286, rounded to 0.43, times 100 gives 43, shown as "43% done"; Convert.ToInt32
			// rounds to nearest, so float error in 0.43*100 does not drop the result to 42.
			int result = Convert.ToInt32((System.Math.Round(val/max, 2))*100);
			this.labelProgress.Text = result.ToString() + "% done";
		}

		private void wipeComplete(object sender, CleanEvents.WipeInfo w)
		{
			// Null results add no rows and leave the button text unchanged.
			if(w.Results == null)
			{
				return;
			}
			// Once a wipe has finished there is nothing left to skip, so the button closes again.
			this.buttonOK.Text = "OK";
			// One summary row with the completed count and pass count, then one error row per path
			// in each non-empty failure list.
			this.displayMessage(w.Debris.ToString(), "" + w.Results.Completed.Length + " wiped successfully with " + w.Passes + " passes", Data.ErrorList.NONE);
			if(w.Results.BadPermissions.Length > 0)
			{
				displayMessage(w.Debris.ToString(), truncatePaths(w.Results.BadPermissions), Data.ErrorList.NO_PERMISSION);
			}
			if(w.Results.InvalidFiles.Length > 0)
			{
				displayMessage(w.Debris.ToString(), truncatePaths(w.Results.InvalidFiles), Data.ErrorList.INVALID_FILE);
			}
		}

		private void deleteComplete(object sender, CleanEvents.DeleteInfo d)
		{
			// Deleted and excluded files are reported as counts only, while each non-deletable
			// file gets its own error row; EXCLUDED rows are not counted as errors.
			this.displayMessage(d.Debris.ToString(), "" + d.Results.DeletedFiles.Length + " deleted successfully", Data.ErrorList.NONE);
			if(d.Results.NonDeletableFiles.Length > 0)
			{
				this.displayMessage(d.Debris.ToString(), truncatePaths(d.Results.NonDeletableFiles), Data.ErrorList.FAILED_TO_DELETE);
			}
			if(d.Results.ExcludedFiles.Length > 0)
			{
				this.displayMessage(d.Debris.ToString(), "" + d.Results.ExcludedFiles.Length + " excluded from clean", Data.ErrorList.EXCLUDED);
			}
		}
		
		/// <summary>
		/// Method to return only the relative path of a list of filenames.
		/// For example, the file:  C:\\WINDOWS\\Temporary Internet Files\\Content.IE5\\LXXYQ6BF\\movie[1].html
		/// would be returned as:  LXXYQ6BF\\movie[1].html.  This is prevent the very long absolute paths
		/// shown in some of the CyberClean statuses.
		/// </summary>
		/// <param name="paths"></param>
		/// <returns></returns>
		private string[] truncatePaths(string[] paths)
		{
			// For each path, finds the first occurrence of the directory constant and keeps only
			// the text after it; paths without it are copied unchanged. Example: constant found at
			// index 10 with length 20 keeps the path from index 30. A new array of the same length
			// is returned.
			int start = -1;
			string[] tempVal = new string[paths.Length];
			for(int j=0; j < paths.Length; j++)
			{
				start = paths[j].IndexOf(Data.Constants.IE_DIRECTORY);
				if(start > -1)
				{
					tempVal[j] = paths[j].Substring(start+Data.Constants.IE_DIRECTORY.Length);
				}
				else
				{
					tempVal[j] = paths[j];
				}
			}
			return tempVal;
		}
		
		private void displayMessage(string label, string[] desc, Data.ErrorList error)
		{
			// Suspends list repainting so a long path list is drawn once, not once per row.
			this.listViewStatus.BeginUpdate();
			for (int j=0; j < desc.Length; j++)
			{
				this.displayMessage(label, desc[j], error);
			}
			this.listViewStatus.EndUpdate();
		}
		
		private void displayMessage(string label, string desc, Data.ErrorList error)
		{
			ListViewItem ListItem;
			// NONE and EXCLUDED rows are plain; any other code prefixes the description with the
			// code name and a colon, colors the row and error label dark red, and increments
			// error_count.
			if(error != Data.ErrorList.NONE && error != Data.ErrorList.EXCLUDED)
			{
				// The first column stamps the elapsed time at the moment the message is added.
				ListItem = new ListViewItem(new String[]{this.elapsed, label, error.ToString() + ": " + desc});
				ListItem.ForeColor = Color.DarkRed;
				this.labelError.ForeColor = Color.DarkRed;
				this.labelError.Text = "Total Errors: " + Convert.ToString(++this.error_count);
			}
			else
			{
				ListItem = new ListViewItem(new String[]{this.elapsed, label, desc});
				// Count+1 because the item is added only after this line; the total counts error
				// rows already in the list too.
				this.labelTotal.Text = "Total Comments: " + (this.listViewStatus.Items.Count+1);
			}
			this.listViewStatus.Items.Add(ListItem);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The timer is disposed first so no tick fires after the form is gone; removing
				// handlers with new delegates works because delegate equality compares target and
				// method.
				ElapsedTime.Dispose();
				this.cleaner.CleanStart -= new EventHandler(cleanStart);
				this.cleaner.NewPhase -= new CleanEvents.CleanEventHandler(newPhase);
				this.cleaner.AdvanceBlock -= new EventHandler(advanceBlock);
				this.cleaner.WipeComplete -= new CleanEvents.WipeCompleteEventHandler(wipeComplete);
				this.cleaner.DeleteComplete -= new CleanEvents.DeleteCompleteEventHandler(deleteComplete);
				this.cleaner.CleanEnd -= new EventHandler(cleanEnd);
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
			this.labelStatus = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.buttonClipboard = new System.Windows.Forms.Button();
			this.labelError = new System.Windows.Forms.Label();
			this.labelTotal = new System.Windows.Forms.Label();
			this.listViewStatus = new System.Windows.Forms.ListView();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPhase = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDescription = new System.Windows.Forms.ColumnHeader();
			this.buttonOK = new System.Windows.Forms.Button();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.labelProgress = new System.Windows.Forms.Label();
			this.checkBoxClose = new System.Windows.Forms.CheckBox();
			this.labelElapsedTime = new System.Windows.Forms.Label();
			this.labelTimer = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelStatus
			// 
			this.labelStatus.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelStatus.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(124)));
			this.labelStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelStatus.Location = new System.Drawing.Point(8, 48);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(344, 16);
			this.labelStatus.TabIndex = 1;
			this.labelStatus.Text = "Waiting to begin...";
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.buttonClipboard,
																					this.labelError,
																					this.labelTotal,
																					this.listViewStatus});
			this.groupBox1.Location = new System.Drawing.Point(8, 96);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(432, 160);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			// 
			// buttonClipboard
			// 
			this.buttonClipboard.BackColor = System.Drawing.Color.White;
			this.buttonClipboard.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonClipboard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonClipboard.Location = new System.Drawing.Point(16, 128);
			this.buttonClipboard.Name = "buttonClipboard";
			this.buttonClipboard.Size = new System.Drawing.Size(120, 23);
			this.buttonClipboard.TabIndex = 21;
			this.buttonClipboard.Text = "Copy to Clipboard";
			this.buttonClipboard.Click += new System.EventHandler(this.buttonClipboard_Click);
			// 
			// labelError
			// 
			this.labelError.Location = new System.Drawing.Point(200, 120);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(104, 16);
			this.labelError.TabIndex = 20;
			this.labelError.Text = "Total Errors: 0";
			this.labelError.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// labelTotal
			// 
			this.labelTotal.Location = new System.Drawing.Point(304, 120);
			this.labelTotal.Name = "labelTotal";
			this.labelTotal.Size = new System.Drawing.Size(112, 16);
			this.labelTotal.TabIndex = 19;
			this.labelTotal.Text = "Total: 0";
			this.labelTotal.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// listViewStatus
			// 
			this.listViewStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewStatus.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnHeaderTime,
																							  this.columnHeaderPhase,
																							  this.columnHeaderDescription});
			this.listViewStatus.GridLines = true;
			this.listViewStatus.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewStatus.Location = new System.Drawing.Point(8, 16);
			this.listViewStatus.Name = "listViewStatus";
			this.listViewStatus.Size = new System.Drawing.Size(416, 104);
			this.listViewStatus.TabIndex = 4;
			this.listViewStatus.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderTime
			// 
			this.columnHeaderTime.Width = 40;
			// 
			// columnHeaderPhase
			// 
			this.columnHeaderPhase.Width = 100;
			// 
			// columnHeaderDescription
			// 
			this.columnHeaderDescription.Text = "Description";
			this.columnHeaderDescription.Width = 275;
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(336, 288);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(96, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(8, 72);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(432, 16);
			this.progressBar1.TabIndex = 8;
			// 
			// labelProgress
			// 
			this.labelProgress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelProgress.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(124)));
			this.labelProgress.Location = new System.Drawing.Point(344, 48);
			this.labelProgress.Name = "labelProgress";
			this.labelProgress.Size = new System.Drawing.Size(88, 16);
			this.labelProgress.TabIndex = 9;
			this.labelProgress.Text = "0% done";
			this.labelProgress.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// checkBoxClose
			// 
			this.checkBoxClose.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxClose.Location = new System.Drawing.Point(8, 296);
			this.checkBoxClose.Name = "checkBoxClose";
			this.checkBoxClose.Size = new System.Drawing.Size(200, 16);
			this.checkBoxClose.TabIndex = 11;
			this.checkBoxClose.Text = "Close window when clean finishes";
			// 
			// labelElapsedTime
			// 
			this.labelElapsedTime.Location = new System.Drawing.Point(392, 256);
			this.labelElapsedTime.Name = "labelElapsedTime";
			this.labelElapsedTime.Size = new System.Drawing.Size(40, 16);
			this.labelElapsedTime.TabIndex = 25;
			this.labelElapsedTime.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// labelTimer
			// 
			this.labelTimer.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTimer.ForeColor = System.Drawing.Color.Black;
			this.labelTimer.Location = new System.Drawing.Point(304, 256);
			this.labelTimer.Name = "labelTimer";
			this.labelTimer.Size = new System.Drawing.Size(88, 16);
			this.labelTimer.TabIndex = 24;
			this.labelTimer.Text = "Elapsed Time:";
			this.labelTimer.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(480, 40);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// frmStatus
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(442, 319);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelElapsedTime,
																		  this.labelTimer,
																		  this.checkBoxClose,
																		  this.labelProgress,
																		  this.progressBar1,
																		  this.buttonOK,
																		  this.groupBox1,
																		  this.labelStatus,
																		  this.pictureBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmStatus";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CyberClean";
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Example: at 1:59 the next tick makes seconds 60, which resets it to 0 and moves minutes
		/// to 2, giving "2:00"; seconds under 10 are padded, as in "0:05". Minutes are neither
		/// padded nor capped, so 75 minutes reads "75:00".
		/// </summary>
		private void updateTime()
		{
			this.seconds++;
			if(this.seconds > 59)
			{
				this.seconds = 0;
				this.minutes++;
			}
			this.elapsed = this.seconds < 10 ? this.minutes + ":0" + this.seconds : this.minutes + ":" + this.seconds;
			// The count goes on while a clean holds the window's thread; the label follows once it is free.
			if(this.IsHandleCreated) this.BeginInvoke((MethodInvoker)delegate { this.labelElapsedTime.Text = this.elapsed; });
		}

		private void ElapsedTime_Elapsed(Object myObject, System.Timers.ElapsedEventArgs myEventArgs)
		{
			// Runs on a thread-pool thread once per timer tick, not on the window's thread.
			this.updateTime();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The button text alone decides the action: "OK" closes, any other text asks before
			// skipping the wipe.
			if(this.buttonOK.Text.Equals("OK"))
			{
				this.Close();
			}
			else
			{
				DialogResult r = MessageBox.Show("If you skip the wipe phase, CyberClean will likely clear cache files that have not been securely cleaned.\n\nDo you still want to skip this phase?", this.cleaner.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if(r == DialogResult.Yes)
				{
					// Only a Yes answer skips and resets the button; No leaves the phase running
					// with skip still offered.
					this.cleaner.skipWipe();
					this.buttonOK.Text = "OK";
				}
			}
		}

		private void buttonClipboard_Click(object sender, EventArgs e)
		{
			// Each row's three columns are padded with spaces to 15 characters and ended with
			// CRLF. Example: "0:05" gets 11 spaces; text of 15 or more characters gets none. The
			// third column is padded too.
			StringBuilder clipboardText = new StringBuilder();
			for(int j=0; j < this.listViewStatus.Items.Count; j++)
			{
				clipboardText.Append(this.listViewStatus.Items[j].SubItems[0].Text);
				this.addSpaces((15 - (this.listViewStatus.Items[j].SubItems[0].Text.Length)), ref clipboardText);
				clipboardText.Append(this.listViewStatus.Items[j].SubItems[1].Text);
				this.addSpaces((15 - (this.listViewStatus.Items[j].SubItems[1].Text.Length)), ref clipboardText);
				clipboardText.Append(this.listViewStatus.Items[j].SubItems[2].Text);
				this.addSpaces((15 - (this.listViewStatus.Items[j].SubItems[2].Text.Length)), ref clipboardText);
				clipboardText.Append("\r\n");
			}
			Clipboard.SetDataObject(clipboardText.ToString());
		}

		private void addSpaces(int num_of_spaces, ref StringBuilder text)
		{
			// A zero or negative count appends nothing.
			for(int j=0; j < num_of_spaces; j++)
			{
				text.Append(" ");
			}
		}
	}
}
