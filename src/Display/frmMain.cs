/*
 * A Windows Forms main window that shows how much browser and file debris exists in each category,
 * lets the user choose categories, and runs a clean through one shared CleanManager. The
 * constructor copies the saved choices from cleaner.Settings into the checkboxes, fills the status
 * list and builds the help menu. On Load, refreshDebrisTotals asks the cleaner for counts,
 * rewrites each checkbox label and colour, and decides whether Clean Now is enabled. Each checkbox
 * handler writes its state back to Settings and re-runs isCleanButtonEnabled. Modal dialogs for
 * settings, exclusions and debris are followed by a status or count refresh, and closing the form
 * disposes the cleaner.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using CYCore;
using Data;
using Util;
using Display;

namespace Display
{
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Indexes into listViewStatus.Items. They must match the order in which
		/// InitializeComponent adds the three status items, because updateStatusView and
		/// listViewStatus_DoubleClick address the items only by these numbers.
		/// </summary>
		private const int SECURECLEAN_ICON_POSITION = 0;
		private const int IE_ICON_POSITION = 1;
		private const int MOZILLA_ICON_POSITION = 2;

		private System.Windows.Forms.Button cleanButton;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxHistory;
		private System.Windows.Forms.CheckBox checkBoxCookies;
		private System.Windows.Forms.CheckBox checkBoxCache;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox checkBoxAddresses;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView listViewStatus;
		private System.Windows.Forms.Button buttonExclusions;
		private System.Windows.Forms.PictureBox pictureBoxHeader;
		private System.Windows.Forms.GroupBox groupBox;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonSettings;
		private System.Windows.Forms.Label labelIndexDat;
		private System.Windows.Forms.Button buttonMyDebris;
		private System.Windows.Forms.CheckBox checkBoxMyDebris;
		private System.Windows.Forms.Button buttonRefreshMyDebris;
		private System.Windows.Forms.CheckBox checkBoxMyDebrisAll;
		private System.Windows.Forms.ContextMenu contextMenuHelp;

		/// <summary>
		/// Built by plain string concatenation, with no path separator added between the startup
		/// folder and the constant.
		/// </summary>
		private static string HELPFILE = Application.StartupPath + Data.Constants.HELP_FILENAME;

		/// <summary>
		/// Shared by every handler and dialog opened from this form, and disposed when the form
		/// closes.
		/// </summary>
		private CleanManager cleaner;

		public frmMain(CleanManager cleaner)
		{
			this.cleaner = cleaner;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Text = this.cleaner.Title;
			
			//set appearance of checkboxes in accorance with user Settings
			this.checkBoxAddresses.Checked = cleaner.Settings.clearAddresses;
			// If an assignment here changes a box's state, it raises that box's CheckedChanged
			// handler. The handler writes the same value back to Settings and recomputes
			// cleanButton.Enabled, which starts out false in the designer.
			this.checkBoxCache.Checked = cleaner.Settings.clearCache;
			this.checkBoxCookies.Checked = cleaner.Settings.clearCookies;
			this.checkBoxHistory.Checked = cleaner.Settings.clearHistory;
			this.checkBoxMyDebris.Checked = cleaner.Settings.clearMyDebris;

			// The designer must already have created the three status items, or the fixed indexes
			// used here fail.
			this.updateStatusView();

			// The "-" entry has no handler and appears as a separator between the support item and
			// the About item.
			contextMenuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                        new MenuItem("Help Contents", new EventHandler(helpContents_Click)),
                                                                                        new MenuItem("Help Index", new EventHandler(helpIndex_Click)),
                                                                                        new MenuItem("Online Support", new EventHandler(support_Click)),
                                                                                        new MenuItem("-"),
                                                                                        new MenuItem("About CyberClean...", new EventHandler(aboutBox_Click))});

			if(!this.cleaner.Licensed)
				new Display.Forms.frmTrial(this.cleaner);

			// This replaces the title taken from cleaner.Title a few lines earlier, choosing the
			// text by cleaner.Licensed.
			this.Text = this.cleaner.Licensed ? "CyberClean" : "CyberClean (30-Day Trial Version)";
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonSettings = new System.Windows.Forms.Button();
			this.pictureBoxHeader = new System.Windows.Forms.PictureBox();
			this.cleanButton = new System.Windows.Forms.Button();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.checkBoxMyDebrisAll = new System.Windows.Forms.CheckBox();
			this.buttonRefreshMyDebris = new System.Windows.Forms.Button();
			this.buttonMyDebris = new System.Windows.Forms.Button();
			this.buttonExclusions = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.checkBoxMyDebris = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.checkBoxHistory = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.checkBoxCookies = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxCache = new System.Windows.Forms.CheckBox();
			this.label5 = new System.Windows.Forms.Label();
			this.checkBoxAddresses = new System.Windows.Forms.CheckBox();
			this.labelIndexDat = new System.Windows.Forms.Label();
			this.listViewStatus = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuHelp = new System.Windows.Forms.ContextMenu();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonHelp
			// 
			this.buttonHelp.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(102)));
			this.buttonHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonHelp.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonHelp.ForeColor = System.Drawing.Color.White;
			this.buttonHelp.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonHelp.Image")));
			this.buttonHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonHelp.Location = new System.Drawing.Point(520, 0);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(72, 48);
			this.buttonHelp.TabIndex = 9;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonSettings
			// 
			this.buttonSettings.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(102)));
			this.buttonSettings.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonSettings.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.buttonSettings.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonSettings.ForeColor = System.Drawing.Color.White;
			this.buttonSettings.Image = ((System.Drawing.Bitmap)(resources.GetObject("buttonSettings.Image")));
			this.buttonSettings.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.buttonSettings.Location = new System.Drawing.Point(424, 0);
			this.buttonSettings.Name = "buttonSettings";
			this.buttonSettings.Size = new System.Drawing.Size(96, 48);
			this.buttonSettings.TabIndex = 10;
			this.buttonSettings.Text = "Settings";
			this.buttonSettings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.buttonSettings.Click += new System.EventHandler(this.settingsButton_Click);
			// 
			// pictureBoxHeader
			// 
			this.pictureBoxHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(102)));
			this.pictureBoxHeader.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxHeader.Image")));
			this.pictureBoxHeader.Name = "pictureBoxHeader";
			this.pictureBoxHeader.Size = new System.Drawing.Size(600, 50);
			this.pictureBoxHeader.TabIndex = 8;
			this.pictureBoxHeader.TabStop = false;
			// 
			// cleanButton
			// 
			this.cleanButton.BackColor = System.Drawing.Color.White;
			this.cleanButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cleanButton.Enabled = false;
			this.cleanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cleanButton.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cleanButton.Location = new System.Drawing.Point(488, 328);
			this.cleanButton.Name = "cleanButton";
			this.cleanButton.Size = new System.Drawing.Size(88, 32);
			this.cleanButton.TabIndex = 14;
			this.cleanButton.Text = "Clean Now";
			this.cleanButton.Click += new System.EventHandler(this.cleanButton_Click);
			// 
			// groupBox
			// 
			this.groupBox.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("groupBox.BackgroundImage")));
			this.groupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.checkBoxMyDebrisAll,
                                                                                   this.buttonRefreshMyDebris,
                                                                                   this.buttonMyDebris,
                                                                                   this.buttonExclusions,
                                                                                   this.label6,
                                                                                   this.checkBoxMyDebris,
                                                                                   this.label4,
                                                                                   this.checkBoxHistory,
                                                                                   this.label3,
                                                                                   this.checkBoxCookies,
                                                                                   this.label1,
                                                                                   this.checkBoxCache,
                                                                                   this.label5,
                                                                                   this.checkBoxAddresses});
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox.Location = new System.Drawing.Point(96, 56);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(480, 264);
			this.groupBox.TabIndex = 30;
			this.groupBox.TabStop = false;
			// 
			// checkBoxMyDebrisAll
			// 
			this.checkBoxMyDebrisAll.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxMyDebrisAll.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxMyDebrisAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxMyDebrisAll.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxMyDebrisAll.Location = new System.Drawing.Point(16, 232);
			this.checkBoxMyDebrisAll.Name = "checkBoxMyDebrisAll";
			this.checkBoxMyDebrisAll.Size = new System.Drawing.Size(112, 24);
			this.checkBoxMyDebrisAll.TabIndex = 36;
			this.checkBoxMyDebrisAll.Text = "Count My Debris";
			this.checkBoxMyDebrisAll.CheckedChanged += new System.EventHandler(this.checkBoxMyDebrisAll_CheckedChanged);
			// 
			// buttonRefreshMyDebris
			// 
			this.buttonRefreshMyDebris.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonRefreshMyDebris.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonRefreshMyDebris.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonRefreshMyDebris.Location = new System.Drawing.Point(360, 232);
			this.buttonRefreshMyDebris.Name = "buttonRefreshMyDebris";
			this.buttonRefreshMyDebris.Size = new System.Drawing.Size(112, 24);
			this.buttonRefreshMyDebris.TabIndex = 35;
			this.buttonRefreshMyDebris.Text = "Refresh Counts";
			this.buttonRefreshMyDebris.Click += new System.EventHandler(this.buttonRefreshMyDebris_Click);
			// 
			// buttonMyDebris
			// 
			this.buttonMyDebris.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.buttonMyDebris.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonMyDebris.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonMyDebris.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonMyDebris.Location = new System.Drawing.Point(128, 232);
			this.buttonMyDebris.Name = "buttonMyDebris";
			this.buttonMyDebris.Size = new System.Drawing.Size(104, 23);
			this.buttonMyDebris.TabIndex = 34;
			this.buttonMyDebris.Text = "My Debris";
			this.buttonMyDebris.Click += new System.EventHandler(this.buttonMyDebris_Click);
			// 
			// buttonExclusions
			// 
			this.buttonExclusions.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.buttonExclusions.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonExclusions.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonExclusions.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonExclusions.Location = new System.Drawing.Point(240, 232);
			this.buttonExclusions.Name = "buttonExclusions";
			this.buttonExclusions.Size = new System.Drawing.Size(112, 23);
			this.buttonExclusions.TabIndex = 33;
			this.buttonExclusions.Text = "Cookie Exclusions";
			this.buttonExclusions.Click += new System.EventHandler(this.buttonExclusions_Click);
			// 
			// label6
			// 
			this.label6.BackColor = System.Drawing.Color.Transparent;
			this.label6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.Location = new System.Drawing.Point(32, 208);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(440, 16);
			this.label6.TabIndex = 9;
			this.label6.Text = "Add files you want CyberClean to delete alongside your Internet debris.";
			// 
			// checkBoxMyDebris
			// 
			this.checkBoxMyDebris.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxMyDebris.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxMyDebris.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxMyDebris.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxMyDebris.ForeColor = System.Drawing.Color.Black;
			this.checkBoxMyDebris.Location = new System.Drawing.Point(16, 184);
			this.checkBoxMyDebris.Name = "checkBoxMyDebris";
			this.checkBoxMyDebris.Size = new System.Drawing.Size(456, 24);
			this.checkBoxMyDebris.TabIndex = 8;
			this.checkBoxMyDebris.Text = "My Debris:";
			this.checkBoxMyDebris.CheckedChanged += new System.EventHandler(this.checkBoxMyDebris_CheckedChanged);
			// 
			// label4
			// 
			this.label4.BackColor = System.Drawing.Color.Transparent;
			this.label4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(32, 168);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(440, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "Maintains a list of Web sites you have recently visited.";
			// 
			// checkBoxHistory
			// 
			this.checkBoxHistory.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxHistory.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxHistory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxHistory.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxHistory.ForeColor = System.Drawing.Color.Black;
			this.checkBoxHistory.Location = new System.Drawing.Point(16, 144);
			this.checkBoxHistory.Name = "checkBoxHistory";
			this.checkBoxHistory.Size = new System.Drawing.Size(456, 24);
			this.checkBoxHistory.TabIndex = 4;
			this.checkBoxHistory.Text = "History:";
			this.checkBoxHistory.CheckedChanged += new System.EventHandler(this.checkBoxHistory_CheckedChanged);
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Transparent;
			this.label3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(32, 128);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(440, 16);
			this.label3.TabIndex = 3;
			this.label3.Text = "Text files used by Web sites to personalize your browsing experience.";
			// 
			// checkBoxCookies
			// 
			this.checkBoxCookies.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxCookies.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxCookies.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxCookies.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxCookies.ForeColor = System.Drawing.Color.Black;
			this.checkBoxCookies.Location = new System.Drawing.Point(16, 104);
			this.checkBoxCookies.Name = "checkBoxCookies";
			this.checkBoxCookies.Size = new System.Drawing.Size(456, 24);
			this.checkBoxCookies.TabIndex = 2;
			this.checkBoxCookies.Text = "Cookies:";
			this.checkBoxCookies.CheckedChanged += new System.EventHandler(this.checkBoxCookies_CheckedChanged);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(32, 72);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(440, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Contains pages, graphics, script files, etc. from recently visited sites.  Also known as \"Temporary Internet Files.\"";
			// 
			// checkBoxCache
			// 
			this.checkBoxCache.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxCache.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxCache.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxCache.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxCache.ForeColor = System.Drawing.Color.Black;
			this.checkBoxCache.Location = new System.Drawing.Point(16, 48);
			this.checkBoxCache.Name = "checkBoxCache";
			this.checkBoxCache.Size = new System.Drawing.Size(456, 24);
			this.checkBoxCache.TabIndex = 0;
			this.checkBoxCache.Text = "Cache:";
			this.checkBoxCache.CheckedChanged += new System.EventHandler(this.checkBoxCache_CheckedChanged);
			// 
			// label5
			// 
			this.label5.BackColor = System.Drawing.Color.Transparent;
			this.label5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(32, 32);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(440, 16);
			this.label5.TabIndex = 32;
			this.label5.Text = "Appears in your browser's dropdown bar.  Also referred to as \"URL History.\"";
			// 
			// checkBoxAddresses
			// 
			this.checkBoxAddresses.BackColor = System.Drawing.Color.Transparent;
			this.checkBoxAddresses.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxAddresses.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxAddresses.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxAddresses.ForeColor = System.Drawing.Color.Black;
			this.checkBoxAddresses.Location = new System.Drawing.Point(16, 8);
			this.checkBoxAddresses.Name = "checkBoxAddresses";
			this.checkBoxAddresses.Size = new System.Drawing.Size(456, 24);
			this.checkBoxAddresses.TabIndex = 31;
			this.checkBoxAddresses.Text = "Addresses:";
			this.checkBoxAddresses.CheckedChanged += new System.EventHandler(this.checkBoxAddresses_CheckedChanged);
			// 
			// labelIndexDat
			// 
			this.labelIndexDat.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelIndexDat.Image = ((System.Drawing.Bitmap)(resources.GetObject("labelIndexDat.Image")));
			this.labelIndexDat.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelIndexDat.Location = new System.Drawing.Point(96, 328);
			this.labelIndexDat.Name = "labelIndexDat";
			this.labelIndexDat.Size = new System.Drawing.Size(376, 32);
			this.labelIndexDat.TabIndex = 31;
			this.labelIndexDat.Text = "Old INDEX.DAT files will be eliminated during the next clean.";
			this.labelIndexDat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// listViewStatus
			// 
			this.listViewStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewStatus.Cursor = System.Windows.Forms.Cursors.Hand;
			this.listViewStatus.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listViewStatus.FullRowSelect = true;
			this.listViewStatus.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
                                                                                            new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                                                                                                                                                            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "SecureClean ON (40)", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, 0),
                                                                                            new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                                                                                                                                                            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Internet Explorer ON", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, 1),
                                                                                            new System.Windows.Forms.ListViewItem(new System.Windows.Forms.ListViewItem.ListViewSubItem[] {
                                                                                                                                                                                                                                                                            new System.Windows.Forms.ListViewItem.ListViewSubItem(null, "Enabled", System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))))}, 2)});
			this.listViewStatus.LargeImageList = this.imageList1;
			this.listViewStatus.Location = new System.Drawing.Point(8, 56);
			this.listViewStatus.MultiSelect = false;
			this.listViewStatus.Name = "listViewStatus";
			this.listViewStatus.Size = new System.Drawing.Size(80, 304);
			this.listViewStatus.TabIndex = 32;
			this.listViewStatus.DoubleClick += new System.EventHandler(this.listViewStatus_DoubleClick);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(594, 375);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.listViewStatus,
                                                                          this.labelIndexDat,
                                                                          this.groupBox,
                                                                          this.buttonSettings,
                                                                          this.buttonHelp,
                                                                          this.pictureBoxHeader,
                                                                          this.cleanButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.Closed += new System.EventHandler(this.frmMain_Closed);
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Recounts every category and rewrites the labels while a frmDialog is shown without
		/// blocking. Update calls paint both windows before the count calls run on the UI thread.
		/// Examples: IE addresses 12 with any Netscape addresses gives "Addresses (12; Netscape):".
		/// Cache 40 IE and 5 Netscape gives "Cache (40; 5 Netscape):". A label turns DarkRed when
		/// its category has something to remove.
		/// </summary>
		private void refreshDebrisTotals() 
		{
			Update();

			Forms.frmDialog dialog = new Forms.frmDialog();
			dialog.Show();
			dialog.Update();

			int numIEAddys = cleaner.getAddressCount(BrowserList.IE);
			StringBuilder addressCountStr = new StringBuilder("Addresses (");
			addressCountStr.Append(numIEAddys.ToString());
			if(cleaner.getAddressCount(BrowserList.NETSCAPE) > 0) {
				addressCountStr.Append("; ");
				addressCountStr.Append("Netscape");
			}
			addressCountStr.Append("):");
			this.checkBoxAddresses.Text = addressCountStr.ToString();
			this.checkBoxAddresses.ForeColor = (numIEAddys > 0 || cleaner.getAddressCount(BrowserList.NETSCAPE) > 0) ? Color.DarkRed : Color.Black;

			int numCache = cleaner.getCacheCount(BrowserList.IE);
			StringBuilder cacheCountStr = new StringBuilder("Cache (");
			cacheCountStr.Append(numCache);
			int numNSCache = cleaner.getCacheCount(BrowserList.NETSCAPE);
			if(numNSCache > 0) {
				cacheCountStr.Append("; ");
				cacheCountStr.Append(numNSCache);
				cacheCountStr.Append(" Netscape");
			}

			cacheCountStr.Append("):");
			this.checkBoxCache.Text = cacheCountStr.ToString();
			this.checkBoxCache.ForeColor = (numCache > 0 || numNSCache > 0) ? Color.DarkRed : Color.Black;

			// Cookies are red only when the count exceeds the exclusions. With 10 cookies and 2
			// excluded, the label reads "Cookies (10; 2 excluded):" in DarkRed. With 5 cookies and
			// 5 excluded, it stays Black.
			int numIECookie = cleaner.getCookieCount(BrowserList.IE);
			int numIEExCookie = cleaner.getCookieExcludesCount(BrowserList.IE);
			StringBuilder cookieCountStr = new StringBuilder("Cookies (");
			cookieCountStr.Append(numIECookie.ToString());
			cookieCountStr.Append("; ");
			cookieCountStr.Append(numIEExCookie);
			cookieCountStr.Append(" excluded");
			int numNSCookie = cleaner.getCookieCount(BrowserList.NETSCAPE);
			int numNSExCookie = cleaner.getCookieExcludesCount(BrowserList.NETSCAPE);
			if(cleaner.getCookieCount(BrowserList.NETSCAPE) > 0) {
				cookieCountStr.Append("; ");
				cookieCountStr.Append(numNSCookie);
				cookieCountStr.Append(" Netscape; ");
				cookieCountStr.Append(numNSExCookie);
				cookieCountStr.Append(" excluded");
			}
			cookieCountStr.Append("):");
			this.checkBoxCookies.Text = cookieCountStr.ToString();
			this.checkBoxCookies.ForeColor = (numIECookie > numIEExCookie || numNSCookie > numNSExCookie) ? Color.DarkRed : Color.Black;

			int numHistory = cleaner.getHistoryCount(BrowserList.IE);
			StringBuilder historyCountStr = new StringBuilder("History (");
			historyCountStr.Append(numHistory.ToString());
			if(cleaner.getHistoryCount(BrowserList.NETSCAPE) > 0) {
				historyCountStr.Append("; ");
				historyCountStr.Append("Netscape");
			}
			historyCountStr.Append("):");
			this.checkBoxHistory.Text = historyCountStr.ToString();
			this.checkBoxHistory.ForeColor = (numHistory > 0 || cleaner.getHistoryCount(BrowserList.NETSCAPE) > 0) ? Color.DarkRed : Color.Black;

			// Passes the state of the "Count My Debris" box, so the shown total depends on that
			// checkbox.
			int numDebris = cleaner.getFileDebrisCount(this.checkBoxMyDebrisAll.Checked);
			this.checkBoxMyDebris.Text = "My Debris (" + numDebris.ToString() + "):";
			this.checkBoxMyDebris.ForeColor = (numDebris > 0) ? Color.DarkRed : Color.Black;

			this.labelIndexDat.Visible = cleaner.getIndexDatCount() > 0;
			this.cleanButton.Enabled = isCleanButtonEnabled();

			dialog.Close();
		}

		/// <summary>
		/// Queries every count with BrowserList.NONE and getFileDebrisCount(false), regardless of
		/// the "Count My Debris" box. It returns true if at least one checked category has items.
		/// Cookies qualify only when the total exceeds the exclusions. For example, with only
		/// Cookies checked, 5 cookies and 5 excluded, it returns false.
		/// </summary>
		private bool isCleanButtonEnabled() 
		{
			if (cleaner.getAddressCount(BrowserList.NONE) > 0 && this.checkBoxAddresses.Checked
				|| cleaner.getCacheCount(BrowserList.NONE) > 0 && this.checkBoxCache.Checked
				|| (cleaner.getCookieCount(BrowserList.NONE) > cleaner.getCookieExcludesCount(BrowserList.NONE)) && this.checkBoxCookies.Checked
				|| cleaner.getHistoryCount(BrowserList.NONE) > 0 && this.checkBoxHistory.Checked
				|| cleaner.getFileDebrisCount(false) > 0 && this.checkBoxMyDebris.Checked)
				return true;
			else
				return false;

		}


		/// <summary>
		/// Synchronizes the status area with the ui
		/// </summary>
		private void updateStatusView()
		{
			// With numOfWipes 3, the first item reads "SecureClean ON (3)".
			this.listViewStatus.Items[SECURECLEAN_ICON_POSITION].Text = cleaner.Settings.disableSecureClean ? "SecureClean OFF" : "SecureClean ON (" + cleaner.Settings.numOfWipes + ")";
			this.listViewStatus.Items[IE_ICON_POSITION].Text = cleaner.Settings.disableIE ? "Disabled" : "Enabled";
			// Shows Enabled only when the flag is set and at least one path is configured. Turning
			// the flag on without paths still shows Disabled.
			this.listViewStatus.Items[MOZILLA_ICON_POSITION].Text = (cleaner.Settings.enableNetscape && cleaner.Settings.netscapePaths.Length > 0) ? "Enabled" : "Disabled";
		}

		/// <summary>
		/// When IE is detected, Yes closes it, pumps messages and waits two seconds before
		/// cleaning. No cleans anyway, and Cancel aborts. The clean runs synchronously under a wait
		/// cursor, and refreshing the totals afterwards also recomputes whether the button stays
		/// enabled.
		/// </summary>
		private void cleanButton_Click(object sender, System.EventArgs e)
		{
			if(BrowserUtil.isIERunning())
			{			
				DialogResult result = MessageBox.Show("CyberClean has detected a running copy of Internet Explorer.  You must close open Web browsers; otherwise, CyberClean may not be able to clear all your Internet debris properly.\n\nCertain programs, including those that run in the system tray (icons usually next to the clock), use Internet Explorer functionality.  Clicking \"Yes\" will only close Internet Explorer windows; you may have to manually close other applications yourself if the clean does not work properly.\n\nDo you want CyberClean to close all detected instances of Internet Explorer?", "CyberClean", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

				if (result == DialogResult.Yes) 
				{
					BrowserUtil.closeIE();
					Application.DoEvents();
					this.Cursor = Cursors.WaitCursor;
					System.Threading.Thread.Sleep(2000);
				}
				else if ( result == DialogResult.Cancel)
					return;
			}

			this.Cursor = Cursors.WaitCursor;
			cleaner.clean();
			this.Cursor = Cursors.Default;

			refreshDebrisTotals();
		}

		private void settingsButton_Click(object sender, System.EventArgs e)
		{
			// The dialog receives the Settings object itself. Afterwards only the status list is
			// redrawn, not the debris counts.
			frmSettings c = new frmSettings(cleaner.Settings, cleaner.Title);
			c.ShowDialog();
			c.Dispose();

			updateStatusView();
		}

		private void buttonExclusions_Click(object sender, System.EventArgs e)
		{
			// Debris counts are not refreshed when this dialog closes.
			frmExclusions c = new frmExclusions(cleaner);
			c.ShowDialog();
			c.Dispose();
		}

		private void frmMain_Closed(object sender, System.EventArgs e)
		{
			// The form owns the cleaner, so nothing may use it after the form is closed.
			cleaner.Dispose();
		}

		/// <summary>
		/// The five CheckedChanged handlers follow one pattern: persist the box state to Settings,
		/// then re-evaluate the clean button from the current counts without recounting.
		/// </summary>
		private void checkBoxHistory_CheckedChanged(object sender, System.EventArgs e)
		{
			cleaner.Settings.clearHistory = checkBoxHistory.Checked;
			this.cleanButton.Enabled = isCleanButtonEnabled();
		}

		private void checkBoxAddresses_CheckedChanged(object sender, System.EventArgs e)
		{
			cleaner.Settings.clearAddresses = checkBoxAddresses.Checked;
			this.cleanButton.Enabled = isCleanButtonEnabled();
		}

		private void checkBoxCache_CheckedChanged(object sender, System.EventArgs e)
		{
			cleaner.Settings.clearCache = checkBoxCache.Checked;
			this.cleanButton.Enabled = isCleanButtonEnabled();
		}
		
		private void checkBoxMyDebris_CheckedChanged(object sender, System.EventArgs e)
		{
			cleaner.Settings.clearMyDebris = checkBoxMyDebris.Checked;
			this.cleanButton.Enabled = isCleanButtonEnabled();
		}
		
		private void checkBoxCookies_CheckedChanged(object sender, System.EventArgs e)
		{
			cleaner.Settings.clearCookies = checkBoxCookies.Checked;
			this.cleanButton.Enabled = isCleanButtonEnabled();
		}

		private void buttonMyDebris_Click(object sender, System.EventArgs e)
		{
			// The dialog works on the shared cleaner, and the totals are recounted afterwards
			// because the user may have added or removed files.
			frmDebris debrisForm = new frmDebris(cleaner, null);
			debrisForm.ShowDialog();
			debrisForm.Dispose();

			this.refreshDebrisTotals();
		}

		private void checkBoxMyDebrisAll_CheckedChanged(object sender, System.EventArgs e)
		{
			// Changing whether all debris is counted changes the number getFileDebrisCount
			// returns, so the totals are recomputed under a wait cursor.
			this.Cursor = Cursors.WaitCursor;
			refreshDebrisTotals();
			this.Cursor = Cursors.Default;
		}

		private void buttonRefreshMyDebris_Click(object sender, System.EventArgs e)
		{
			// The cleaner rescans files first, so the counts that follow reflect the current disk
			// contents.
			cleaner.refreshFiles();
			this.refreshDebrisTotals();
		}

		private void listViewStatus_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-clicking flips the setting behind the focused status item, then redraws the
			// list. Item 2 only flips enableNetscape, and its text also depends on netscapePaths.
			if(this.listViewStatus.FocusedItem.Index == SECURECLEAN_ICON_POSITION) {
				if (cleaner.Settings.disableSecureClean)
					cleaner.Settings.disableSecureClean = false;
				else
					cleaner.Settings.disableSecureClean = true;
			}
			else if(this.listViewStatus.FocusedItem.Index == IE_ICON_POSITION) {
				if (cleaner.Settings.disableIE)
					cleaner.Settings.disableIE = false;
				else
					cleaner.Settings.disableIE = true;
			}
			else if(this.listViewStatus.FocusedItem.Index == MOZILLA_ICON_POSITION) {
				if (cleaner.Settings.enableNetscape)
					cleaner.Settings.enableNetscape = false;
				else
					cleaner.Settings.enableNetscape = true;
			}

			updateStatusView();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e) {
			// The point is relative to buttonHelp. With X 520 and a form about 600 wide, x is
			// about -80, so the menu opens left of the button's origin. Y is 0 + 48, just below
			// the button.
			this.contextMenuHelp.Show(this.buttonHelp, new System.Drawing.Point(this.buttonHelp.Location.X - this.Width, this.buttonHelp.Location.Y + this.buttonHelp.Height));
		}

		private void aboutBox_Click(object sender, System.EventArgs e) 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			// Loads a bitmap from this form's resources that the designer code does not use, to
			// pass as the About dialog's image.
			Bitmap img = (Bitmap)resources.GetObject("pictureBoxMediumHeader.Image");
			Display.Forms.frmAbout aboutForm = new Display.Forms.frmAbout(cleaner.UserManager, cleaner.Title, img);
			aboutForm.ShowDialog();
			aboutForm.Dispose();
		}

		private void support_Click(object sender, System.EventArgs e) 
		{
			// Opens the support page through BrowserUtil.launchURL.
			BrowserUtil.launchURL("http://www.cleaner-vendor.example/support/");
		}

		private void helpContents_Click(object sender, System.EventArgs e) 
		{
			Help.ShowHelp(this, HELPFILE);
		}

		private void helpIndex_Click(object sender, System.EventArgs e)
		{
			// On Unix platforms the help file is opened without the Index navigator. Elsewhere it
			// opens on the index.
			if (Environment.OSVersion.Platform == PlatformID.Unix) Help.ShowHelp(this, HELPFILE); else Help.ShowHelp(this, HELPFILE, HelpNavigator.Index);
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Counts are first taken here rather than in the constructor, so the labels keep their
			// designer text until the form loads.
			this.refreshDebrisTotals();
		}
		
	}
}
