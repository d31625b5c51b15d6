/*
 * A settings dialog that loads the values of a shared CYCore.Settings object into its controls
 * when constructed and writes them back to that same object through saveSettings when OK or Apply
 * is pressed. Most change handlers only enable Apply and enable or disable the controls that
 * depend on them. Saving also writes or removes a value under the machine-wide Run registry key,
 * depending on the chosen start-up mode. Netscape profile paths live in a list box and can be
 * added by detection or with a file dialog; duplicates are skipped. Cancel closes without saving,
 * but anything applied earlier stays in the settings object.
 */
namespace Display {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Security;
	using Microsoft.Win32;
	using CYShell;
	using CYCore;
	using global::Util;


	public class frmSettings : Form {
		/// <summary>
		/// Opened under HKEY_LOCAL_MACHINE in saveSettings; the value written there is named after
		/// Application.ProductName.
		/// </summary>
		private const string STARTUP_KEY = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
		/// <summary>
		/// The caller's object, changed in place by saveSettings, so the caller sees saved values
		/// without any return value.
		/// </summary>
		private readonly CYCore.Settings settings;
		private OpenFileDialog dialogBox;
		private PictureBox pictureBox1;
		private TabControl tabControl1;
		private TabPage tabPageBrowserSettings;
		private TabPage tabPageSecureClean;
		private Button buttonApply;
		private Button buttonCancel;
		private Button buttonOK;
		private CheckBox checkBoxIE;
		private Button buttonNetscapeDelete;
		private Button buttonNetscapeAdd;
		private Label label2;
		private Label label3;
		private Button buttonHelp;
		private Label label5;
		private CheckBox checkBoxSecureClean;
		private TrackBar trackBarSecureClean;
		private Label labelWipes;
		private Label label4;
		private Label label6;
		private Button buttonNetscapeDetect;
		private Label labelGuidelines;
		private CheckBox checkBoxProgressScreen;
		private RadioButton radioButtonManual;
		private RadioButton radioButtonWinManual;
		private RadioButton radioButtonWinAuto;
		private TabPage tabPageAutoClean;
		private ListBox listBoxNetscape;
		private Label labelNetscape;
		private GroupBox groupBox1;
		private CheckBox checkBoxIndexDat;
		private System.ComponentModel.Container components = null;
		private TabPage tabPageShell;
		private Label label7;
		private Button buttonLoad;
		private Button buttonUnload;
		private CheckBox checkBoxNetscape;
		
		public frmSettings(CYCore.Settings settings, string caption) {
			this.settings = settings;
			this.Text = caption;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The header image comes from frmMain's resources rather than this form's own.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (frmMain));
			pictureBox1.Image = (Bitmap) resources.GetObject("pictureBoxMediumHeader.Image");

			// set values from settings
			checkBoxIE.Checked = settings.disableIE;
			checkBoxIndexDat.Checked = settings.cleanIndexDat;			
			checkBoxNetscape.Checked = settings.enableNetscape;
			listBoxNetscape.Items.AddRange(settings.netscapePaths);
			// With an empty list the label keeps its designer text, "Total: None/Disabled".
			if (listBoxNetscape.Items.Count > 0)
				labelNetscape.Text = "Total: " + listBoxNetscape.Items.Count;
			// Setting Checked to true fires checkBoxNetscape_CheckedChanged, which already calls
			// adjustNetscape, but leaving it false raises no event, so this call covers that case.
			adjustNetscape();		

			checkBoxSecureClean.Checked = settings.disableSecureClean;
			// Maximum must be set before Value, because a TrackBar throws when Value falls outside
			// Minimum..Maximum; the stored wipe count must therefore lie between 1 and MAX_PASSES.
			trackBarSecureClean.Maximum = Data.Constants.MAX_PASSES;
			trackBarSecureClean.Value = settings.numOfWipes;
			labelWipes.Text = "Number of Wipes: " + trackBarSecureClean.Value;
			// Called only after both the checkbox and the slider are set, since the label depends
			// on both.
			setGuidelinesLabel();

			// The three radio buttons share one container, so checking one unchecks the others and
			// the last true assignment wins.
			radioButtonManual.Checked = settings.startManually;
			radioButtonWinManual.Checked = settings.startWithWindows;
			radioButtonWinAuto.Checked = settings.startWithWindowsAutoClean;
			checkBoxProgressScreen.Checked = settings.displayProgressScreen;

			// set default value
			if (!(radioButtonWinManual.Checked || radioButtonWinAuto.Checked))
				radioButtonManual.Checked = true;

			// this will disable the apply button when the form is first loaded
			buttonApply.Enabled = false;			
			// Replaced by a fresh dialog on every Add click.
			dialogBox = new OpenFileDialog();
		} // end constructor

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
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
		private void InitializeComponent() {
			this.pictureBox1 = new PictureBox();
			this.tabControl1 = new TabControl();
			this.tabPageBrowserSettings = new TabPage();
			this.checkBoxNetscape = new CheckBox();
			this.groupBox1 = new GroupBox();
			this.checkBoxIndexDat = new CheckBox();
			this.checkBoxIE = new CheckBox();
			this.buttonNetscapeDetect = new Button();
			this.buttonNetscapeAdd = new Button();
			this.buttonNetscapeDelete = new Button();
			this.listBoxNetscape = new ListBox();
			this.labelNetscape = new Label();
			this.tabPageSecureClean = new TabPage();
			this.labelGuidelines = new Label();
			this.label6 = new Label();
			this.label4 = new Label();
			this.labelWipes = new Label();
			this.trackBarSecureClean = new TrackBar();
			this.label3 = new Label();
			this.checkBoxSecureClean = new CheckBox();
			this.label2 = new Label();
			this.tabPageAutoClean = new TabPage();
			this.checkBoxProgressScreen = new CheckBox();
			this.radioButtonManual = new RadioButton();
			this.radioButtonWinManual = new RadioButton();
			this.radioButtonWinAuto = new RadioButton();
			this.label5 = new Label();
			this.tabPageShell = new TabPage();
			this.buttonUnload = new Button();
			this.buttonLoad = new Button();
			this.label7 = new Label();
			this.buttonApply = new Button();
			this.buttonCancel = new Button();
			this.buttonOK = new Button();
			this.buttonHelp = new Button();
			this.tabControl1.SuspendLayout();
			this.tabPageBrowserSettings.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPageSecureClean.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarSecureClean)).BeginInit();
			this.tabPageAutoClean.SuspendLayout();
			this.tabPageShell.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(480, 40);
			this.pictureBox1.TabIndex = 3;
			this.pictureBox1.TabStop = false;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabPageBrowserSettings,
																					  this.tabPageSecureClean,
																					  this.tabPageAutoClean,
																					  this.tabPageShell});
			this.tabControl1.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tabControl1.HotTrack = true;
			this.tabControl1.Location = new System.Drawing.Point(8, 48);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(424, 248);
			this.tabControl1.TabIndex = 4;
			// 
			// tabPageBrowserSettings
			// 
			this.tabPageBrowserSettings.Controls.AddRange(new System.Windows.Forms.Control[] {
																								 this.checkBoxNetscape,
																								 this.groupBox1,
																								 this.buttonNetscapeDetect,
																								 this.buttonNetscapeAdd,
																								 this.buttonNetscapeDelete,
																								 this.listBoxNetscape,
																								 this.labelNetscape});
			this.tabPageBrowserSettings.Location = new System.Drawing.Point(4, 23);
			this.tabPageBrowserSettings.Name = "tabPageBrowserSettings";
			this.tabPageBrowserSettings.Size = new System.Drawing.Size(416, 221);
			this.tabPageBrowserSettings.TabIndex = 0;
			this.tabPageBrowserSettings.Text = "Browser Settings";
			// 
			// checkBoxNetscape
			// 
			this.checkBoxNetscape.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxNetscape.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxNetscape.Location = new System.Drawing.Point(16, 96);
			this.checkBoxNetscape.Name = "checkBoxNetscape";
			this.checkBoxNetscape.Size = new System.Drawing.Size(360, 16);
			this.checkBoxNetscape.TabIndex = 11;
			this.checkBoxNetscape.Text = "Enable Netscape cleans for the following profiles:";
			this.checkBoxNetscape.CheckedChanged += new System.EventHandler(this.checkBoxNetscape_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.checkBoxIndexDat,
																					this.checkBoxIE});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 72);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "  Internet Explorer Settings:";
			// 
			// checkBoxIndexDat
			// 
			this.checkBoxIndexDat.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxIndexDat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxIndexDat.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxIndexDat.Location = new System.Drawing.Point(8, 40);
			this.checkBoxIndexDat.Name = "checkBoxIndexDat";
			this.checkBoxIndexDat.Size = new System.Drawing.Size(384, 16);
			this.checkBoxIndexDat.TabIndex = 1;
			this.checkBoxIndexDat.Text = "Clear INDEX.DAT files (occurs after computer reboot) ";
			this.checkBoxIndexDat.CheckedChanged += new System.EventHandler(this.checkBoxIndexDat_CheckedChanged);
			// 
			// checkBoxIE
			// 
			this.checkBoxIE.Cursor = System.Windows.Forms.Cursors.Hand;
			this.checkBoxIE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxIE.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxIE.Location = new System.Drawing.Point(8, 24);
			this.checkBoxIE.Name = "checkBoxIE";
			this.checkBoxIE.Size = new System.Drawing.Size(376, 16);
			this.checkBoxIE.TabIndex = 0;
			this.checkBoxIE.Text = "Disable Internet Explorer cleans";
			this.checkBoxIE.CheckedChanged += new System.EventHandler(this.checkBoxIE_CheckedChanged);
			// 
			// buttonNetscapeDetect
			// 
			this.buttonNetscapeDetect.BackColor = System.Drawing.Color.White;
			this.buttonNetscapeDetect.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonNetscapeDetect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNetscapeDetect.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNetscapeDetect.Location = new System.Drawing.Point(160, 184);
			this.buttonNetscapeDetect.Name = "buttonNetscapeDetect";
			this.buttonNetscapeDetect.TabIndex = 6;
			this.buttonNetscapeDetect.Text = "Detect";
			this.buttonNetscapeDetect.Click += new System.EventHandler(this.buttonNetscapeDetect_Click);
			// 
			// buttonNetscapeAdd
			// 
			this.buttonNetscapeAdd.BackColor = System.Drawing.Color.White;
			this.buttonNetscapeAdd.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonNetscapeAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNetscapeAdd.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNetscapeAdd.Location = new System.Drawing.Point(248, 184);
			this.buttonNetscapeAdd.Name = "buttonNetscapeAdd";
			this.buttonNetscapeAdd.TabIndex = 5;
			this.buttonNetscapeAdd.Text = "Add";
			this.buttonNetscapeAdd.Click += new System.EventHandler(this.buttonNetscapeAdd_Click);
			// 
			// buttonNetscapeDelete
			// 
			this.buttonNetscapeDelete.BackColor = System.Drawing.Color.White;
			this.buttonNetscapeDelete.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonNetscapeDelete.Enabled = false;
			this.buttonNetscapeDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonNetscapeDelete.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonNetscapeDelete.Location = new System.Drawing.Point(336, 184);
			this.buttonNetscapeDelete.Name = "buttonNetscapeDelete";
			this.buttonNetscapeDelete.Size = new System.Drawing.Size(72, 24);
			this.buttonNetscapeDelete.TabIndex = 4;
			this.buttonNetscapeDelete.Text = "Delete";
			this.buttonNetscapeDelete.Click += new System.EventHandler(this.buttonNetscapeDelete_Click);
			// 
			// listBoxNetscape
			// 
			this.listBoxNetscape.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBoxNetscape.Cursor = System.Windows.Forms.Cursors.Hand;
			this.listBoxNetscape.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listBoxNetscape.HorizontalScrollbar = true;
			this.listBoxNetscape.ItemHeight = 14;
			this.listBoxNetscape.Location = new System.Drawing.Point(8, 120);
			this.listBoxNetscape.Name = "listBoxNetscape";
			this.listBoxNetscape.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxNetscape.Size = new System.Drawing.Size(400, 58);
			this.listBoxNetscape.TabIndex = 3;
			this.listBoxNetscape.SelectedIndexChanged += new System.EventHandler(this.listBoxNetscape_SelectedIndexChanged);
			// 
			// labelNetscape
			// 
			this.labelNetscape.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelNetscape.Location = new System.Drawing.Point(8, 184);
			this.labelNetscape.Name = "labelNetscape";
			this.labelNetscape.Size = new System.Drawing.Size(144, 16);
			this.labelNetscape.TabIndex = 9;
			this.labelNetscape.Text = "Total: None/Disabled";
			// 
			// tabPageSecureClean
			// 
			this.tabPageSecureClean.Controls.AddRange(new System.Windows.Forms.Control[] {
																							 this.labelGuidelines,
																							 this.label6,
																							 this.label4,
																							 this.labelWipes,
																							 this.trackBarSecureClean,
																							 this.label3,
																							 this.checkBoxSecureClean,
																							 this.label2});
			this.tabPageSecureClean.Location = new System.Drawing.Point(4, 23);
			this.tabPageSecureClean.Name = "tabPageSecureClean";
			this.tabPageSecureClean.Size = new System.Drawing.Size(416, 221);
			this.tabPageSecureClean.TabIndex = 1;
			this.tabPageSecureClean.Text = "SecureClean";
			// 
			// labelGuidelines
			// 
			this.labelGuidelines.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelGuidelines.Location = new System.Drawing.Point(24, 200);
			this.labelGuidelines.Name = "labelGuidelines";
			this.labelGuidelines.Size = new System.Drawing.Size(360, 16);
			this.labelGuidelines.TabIndex = 7;
			this.labelGuidelines.Text = "Satisfies guidelines for personal use.";
			this.labelGuidelines.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label6.Location = new System.Drawing.Point(336, 184);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 16);
			this.label6.TabIndex = 6;
			this.label6.Text = "Maximum";
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label4.Location = new System.Drawing.Point(24, 184);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 16);
			this.label4.TabIndex = 5;
			this.label4.Text = "Minimum";
			// 
			// labelWipes
			// 
			this.labelWipes.Location = new System.Drawing.Point(256, 136);
			this.labelWipes.Name = "labelWipes";
			this.labelWipes.Size = new System.Drawing.Size(128, 16);
			this.labelWipes.TabIndex = 4;
			this.labelWipes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// trackBarSecureClean
			// 
			this.trackBarSecureClean.Location = new System.Drawing.Point(16, 152);
			this.trackBarSecureClean.Minimum = 1;
			this.trackBarSecureClean.Name = "trackBarSecureClean";
			this.trackBarSecureClean.Size = new System.Drawing.Size(376, 42);
			this.trackBarSecureClean.TabIndex = 3;
			this.trackBarSecureClean.TickFrequency = 5;
			this.trackBarSecureClean.Value = 1;
			this.trackBarSecureClean.Scroll += new System.EventHandler(this.trackBarSecureClean_Scroll);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 104);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(392, 40);
			this.label3.TabIndex = 2;
			this.label3.Text = "Specify the number of passes you want CyberClean to take when wiping data.  As yo" +
				"u increase the number of passes, the delete becomes more secure but also takes m" +
				"ore time to complete.";
			// 
			// checkBoxSecureClean
			// 
			this.checkBoxSecureClean.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxSecureClean.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxSecureClean.Location = new System.Drawing.Point(24, 72);
			this.checkBoxSecureClean.Name = "checkBoxSecureClean";
			this.checkBoxSecureClean.Size = new System.Drawing.Size(272, 24);
			this.checkBoxSecureClean.TabIndex = 1;
			this.checkBoxSecureClean.Text = "Disable SecureClean Technology";
			this.checkBoxSecureClean.CheckedChanged += new System.EventHandler(this.checkBoxSecureClean_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 16);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(400, 56);
			this.label2.TabIndex = 0;
			this.label2.Text = "With SecureClean enabled, CyberClean will wipe files it clears off your hard driv" +
				"e using a process that conforms to Department of Defense standards (document 522" +
				"0.22-M, National Industrial Security Program Operating Manual).";
			// 
			// tabPageAutoClean
			// 
			this.tabPageAutoClean.Controls.AddRange(new System.Windows.Forms.Control[] {
																						   this.checkBoxProgressScreen,
																						   this.radioButtonManual,
																						   this.radioButtonWinManual,
																						   this.radioButtonWinAuto,
																						   this.label5});
			this.tabPageAutoClean.Location = new System.Drawing.Point(4, 23);
			this.tabPageAutoClean.Name = "tabPageAutoClean";
			this.tabPageAutoClean.Size = new System.Drawing.Size(416, 221);
			this.tabPageAutoClean.TabIndex = 2;
			this.tabPageAutoClean.Text = "AutoClean";
			// 
			// checkBoxProgressScreen
			// 
			this.checkBoxProgressScreen.Enabled = false;
			this.checkBoxProgressScreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.checkBoxProgressScreen.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxProgressScreen.Location = new System.Drawing.Point(40, 112);
			this.checkBoxProgressScreen.Name = "checkBoxProgressScreen";
			this.checkBoxProgressScreen.Size = new System.Drawing.Size(328, 16);
			this.checkBoxProgressScreen.TabIndex = 4;
			this.checkBoxProgressScreen.Text = "Display status screen when performing an automatic clean";
			this.checkBoxProgressScreen.CheckedChanged += new System.EventHandler(this.checkBoxProgressScreen_CheckedChanged);
			// 
			// radioButtonManual
			// 
			this.radioButtonManual.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonManual.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonManual.Location = new System.Drawing.Point(24, 64);
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.Size = new System.Drawing.Size(320, 16);
			this.radioButtonManual.TabIndex = 3;
			this.radioButtonManual.Text = "Do not start with Windows";
			this.radioButtonManual.CheckedChanged += new System.EventHandler(this.enableApplyButton);
			// 
			// radioButtonWinManual
			// 
			this.radioButtonWinManual.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonWinManual.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonWinManual.Location = new System.Drawing.Point(24, 80);
			this.radioButtonWinManual.Name = "radioButtonWinManual";
			this.radioButtonWinManual.Size = new System.Drawing.Size(336, 16);
			this.radioButtonWinManual.TabIndex = 2;
			this.radioButtonWinManual.Text = "Start with Windows but wait for me to take action";
			this.radioButtonWinManual.CheckedChanged += new System.EventHandler(this.enableApplyButton);
			// 
			// radioButtonWinAuto
			// 
			this.radioButtonWinAuto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.radioButtonWinAuto.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.radioButtonWinAuto.Location = new System.Drawing.Point(24, 96);
			this.radioButtonWinAuto.Name = "radioButtonWinAuto";
			this.radioButtonWinAuto.Size = new System.Drawing.Size(328, 16);
			this.radioButtonWinAuto.TabIndex = 1;
			this.radioButtonWinAuto.Text = "Start with Windows and perform an automatic clean";
			this.radioButtonWinAuto.CheckedChanged += new System.EventHandler(this.radioButtonWinAuto_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label5.Location = new System.Drawing.Point(8, 16);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(400, 32);
			this.label5.TabIndex = 0;
			this.label5.Text = "CyberClean can start with Windows and automatically perform a clean based on your" +
				" last settings, or wait for you to take action.";
			// 
			// tabPageShell
			// 
			this.tabPageShell.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.buttonUnload,
																					   this.buttonLoad,
																					   this.label7});
			this.tabPageShell.Location = new System.Drawing.Point(4, 23);
			this.tabPageShell.Name = "tabPageShell";
			this.tabPageShell.Size = new System.Drawing.Size(416, 221);
			this.tabPageShell.TabIndex = 3;
			this.tabPageShell.Text = "Shell Integration";
			// 
			// buttonUnload
			// 
			this.buttonUnload.BackColor = System.Drawing.Color.White;
			this.buttonUnload.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonUnload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonUnload.Location = new System.Drawing.Point(216, 80);
			this.buttonUnload.Name = "buttonUnload";
			this.buttonUnload.Size = new System.Drawing.Size(136, 23);
			this.buttonUnload.TabIndex = 2;
			this.buttonUnload.Text = "Unload Shell Extension";
			this.buttonUnload.Click += new System.EventHandler(this.buttonUnload_Click);
			// 
			// buttonLoad
			// 
			this.buttonLoad.BackColor = System.Drawing.Color.White;
			this.buttonLoad.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonLoad.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonLoad.Location = new System.Drawing.Point(64, 80);
			this.buttonLoad.Name = "buttonLoad";
			this.buttonLoad.Size = new System.Drawing.Size(136, 23);
			this.buttonLoad.TabIndex = 1;
			this.buttonLoad.Text = "Load Shell Extension";
			this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(8, 16);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(400, 56);
			this.label7.TabIndex = 0;
			this.label7.Text = "CyberClean can integrate into Windows, thus allowing you to securely delete any " +
				"file or folder with a right-click of the mouse button.  Select \"Delete with Cyb" +
				"erClean\" from the right-click menu that appears in Windows Explorer or elsewhere" +
				".";
			// 
			// buttonApply
			// 
			this.buttonApply.BackColor = System.Drawing.Color.White;
			this.buttonApply.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonApply.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonApply.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonApply.ForeColor = System.Drawing.Color.Black;
			this.buttonApply.Location = new System.Drawing.Point(352, 304);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(80, 23);
			this.buttonApply.TabIndex = 5;
			this.buttonApply.Text = "Apply";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.BackColor = System.Drawing.Color.White;
			this.buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonCancel.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonCancel.Location = new System.Drawing.Point(264, 304);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonOK.Location = new System.Drawing.Point(176, 304);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 23);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonHelp
			// 
			this.buttonHelp.BackColor = System.Drawing.Color.White;
			this.buttonHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonHelp.Font = new System.Drawing.Font("Arial", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonHelp.Location = new System.Drawing.Point(8, 304);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(80, 23);
			this.buttonHelp.TabIndex = 8;
			this.buttonHelp.Text = "Help";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// frmSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 335);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonHelp,
																		  this.buttonOK,
																		  this.buttonCancel,
																		  this.buttonApply,
																		  this.tabControl1,
																		  this.pictureBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmSettings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.tabControl1.ResumeLayout(false);
			this.tabPageBrowserSettings.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.tabPageSecureClean.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBarSecureClean)).EndInit();
			this.tabPageAutoClean.ResumeLayout(false);
			this.tabPageShell.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies every control into the settings object and then updates the Run key. The object's
		/// fields are already changed even if the registry step fails.
		/// </summary>
		private void saveSettings() {

			// browser settings			
			settings.disableIE = checkBoxIE.Checked;
			settings.cleanIndexDat = checkBoxIndexDat.Checked;
			// The list items are copied into a new array of strings, so the settings object does
			// not hold the list box's collection.
			string[] paths = new string[listBoxNetscape.Items.Count];
			for (int i = 0; i < listBoxNetscape.Items.Count; i++)
				paths[i] = listBoxNetscape.Items[i].ToString();
			settings.enableNetscape = checkBoxNetscape.Checked;
			settings.netscapePaths = paths;

			// secure clean
			settings.disableSecureClean = checkBoxSecureClean.Checked;
			settings.numOfWipes = trackBarSecureClean.Value;

			// auto clean
			settings.startManually = radioButtonManual.Checked;
			settings.startWithWindows = radioButtonWinManual.Checked;
			settings.startWithWindowsAutoClean = radioButtonWinAuto.Checked;
			settings.displayProgressScreen = checkBoxProgressScreen.Checked;

			// set window registry key
			try {
				RegistryKey key = Registry.LocalMachine.OpenSubKey(STARTUP_KEY, true);
				// Both start-with-Windows modes write the quoted executable path, and auto mode
				// appends AUTOCLEAN_SWITCH after it. Manual mode deletes the value, and passing
				// false means a missing value is not an error.
				if (radioButtonWinManual.Checked)
					key.SetValue(Application.ProductName, "\"" + Application.ExecutablePath + "\"");
				else
					if (radioButtonWinAuto.Checked)
						key.SetValue(Application.ProductName, "\"" + Application.ExecutablePath + "\" " + Data.Constants.AUTOCLEAN_SWITCH);
					else if (radioButtonManual.Checked)
						key.DeleteValue(Application.ProductName, false);
			} catch {
				// Any exception lands here, including a null key from OpenSubKey or a refused
				// write to HKEY_LOCAL_MACHINE.
				MessageBox.Show("CyberClean was unable to set settings to start with Windows. Please verify you have permission to access the HKEY_LOCAL_MACHINE key in the Windows Registry.", 
					Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// A checked "disable" box overrides everything. Otherwise the thresholds are tested from
		/// highest to lowest and the first match wins: a value equal to GUIDE_MAX_SECURITY gets the
		/// maximum-security text, one pass more gets the red "excessive" warning, and anything
		/// below GUIDE_PERSONAL gets the red "does not meet" text.
		/// </summary>
		private void setGuidelinesLabel() {
			if (checkBoxSecureClean.Checked) {
				labelGuidelines.Text = "DISABLED";
				labelGuidelines.ForeColor = System.Drawing.Color.DarkRed;
				return;
			}

			if (trackBarSecureClean.Value > Data.Constants.GUIDE_MAX_SECURITY)	{
				labelGuidelines.Text = "Excessive wipes means high processing time.";
				labelGuidelines.ForeColor = System.Drawing.Color.DarkRed;
			} else if (trackBarSecureClean.Value == Data.Constants.GUIDE_MAX_SECURITY)	{
				labelGuidelines.Text = "Satisifes guidelines for maximum security.";
				labelGuidelines.ForeColor = System.Drawing.Color.Black;
			} else if (trackBarSecureClean.Value >= Data.Constants.GUIDE_MILITARY)	{
				labelGuidelines.Text = "Satisfies guidelines for military use.";
				labelGuidelines.ForeColor = System.Drawing.Color.Black;
			} else if (trackBarSecureClean.Value >= Data.Constants.GUIDE_COMMERCIAL)	{
				labelGuidelines.Text = "Satisfies guidelines for commercial use.";
				labelGuidelines.ForeColor = System.Drawing.Color.Black;
			} else if (trackBarSecureClean.Value >= Data.Constants.GUIDE_PERSONAL) {
				labelGuidelines.Text = "Satisfies guidelines for personal use.";
				labelGuidelines.ForeColor = System.Drawing.Color.Black;
			} else {
				labelGuidelines.Text = "Does not meet guidelines for personal use.";
				labelGuidelines.ForeColor = System.Drawing.Color.DarkRed;
			}
		}

		/// <summary>
		/// The progress-screen option applies only to automatic cleaning. Disabling it keeps its
		/// Checked value, and that value is still saved.
		/// </summary>
		private void enableAutoStartOptions() {
			checkBoxProgressScreen.Enabled = radioButtonWinAuto.Checked;
		}

		/// <summary>
		/// Sums the per-path results, so it returns the number of paths actually added. A path
		/// repeated within the array counts once, because Contains sees the earlier add.
		/// </summary>
		private int addToNetscapeBox(string[] paths) {
			int count = 0;
			for (int i = 0; i < paths.Length; i++)
				count += addToNetscapeBox(paths[i]);
			return count;
		}
		
		private void adjustNetscape() {
			if (checkBoxNetscape.Checked) {
				listBoxNetscape.Enabled = true;
				buttonNetscapeAdd.Enabled = true;
				buttonNetscapeDetect.Enabled = true;
			} else {
				listBoxNetscape.Enabled = false;
				buttonNetscapeAdd.Enabled = false;
				buttonNetscapeDelete.Enabled = false;
				buttonNetscapeDetect.Enabled = false;
			}
		}

		/// <summary>
		/// Returns 1 if the path was added and 0 if it was already listed. Apply is enabled and the
		/// total refreshed even when nothing was added.
		/// </summary>
		private int addToNetscapeBox(string path) {
			int changed = 0;
			if (!listBoxNetscape.Items.Contains(path)) {
				listBoxNetscape.Items.Add(path);
				changed++;
			}
			// Runs when Detect adds paths, when a file is chosen, and during no constructor step,
			// so loading leaves Apply untouched here.
			buttonApply.Enabled = true;
			labelNetscape.Text = "Total: " + listBoxNetscape.Items.Count;
			return changed;
		}

		//
		// event handlers
		//
		private void buttonOK_Click(object sender, System.EventArgs e) {
			// Saving happens before closing, so a failed registry write still shows its warning
			// while the form is open.
			saveSettings();
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e) {
			Close();		// close the form
		}

		private void checkBoxSecureClean_CheckedChanged(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
			// Disabling the slider keeps its value, and saveSettings still stores it.
			trackBarSecureClean.Enabled = !checkBoxSecureClean.Checked;
			setGuidelinesLabel();
		}	

		private void checkBoxIndexDat_CheckedChanged(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
		}

		private void trackBarSecureClean_Scroll(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
			labelWipes.Text = "Number of Wipes: " + trackBarSecureClean.Value;
			setGuidelinesLabel();
		}

		private void buttonApply_Click(object sender, System.EventArgs e) {
			saveSettings();
			// Apply is disabled after saving, so it stays enabled only while there are unsaved
			// changes.
			buttonApply.Enabled = false;
		}

		/// <summary>
		/// Shared by the radio buttons as an event handler; sender and arguments are ignored, which
		/// lets other handlers pass null.
		/// </summary>
		private void enableApplyButton(object sender, System.EventArgs e) {
			buttonApply.Enabled = true;
		}

		private void radioButtonWinAuto_CheckedChanged(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
			enableAutoStartOptions();
		}

		private void checkBoxIE_CheckedChanged(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
			// The index.dat option is greyed out while Internet Explorer cleaning is disabled, but
			// its value is still saved.
			checkBoxIndexDat.Enabled = !checkBoxIE.Checked;
		}

		private void buttonNetscapeDetect_Click(object sender, System.EventArgs e) {
			// Detected files go through the array overload, so the message reports only paths that
			// were new.
			int count = addToNetscapeBox(BrowserUtil.getNetscapePrefFiles());
			MessageBox.Show("Number of new paths added: " + count, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		private void buttonNetscapeAdd_Click(object sender, System.EventArgs e) {
			// A new dialog is created on each click because FileOk is subscribed every time;
			// reusing one instance would stack handlers and add the file repeatedly.
			dialogBox = new OpenFileDialog();
			dialogBox.ValidateNames = true;
			dialogBox.CheckFileExists = true;
			dialogBox.FileOk += new CancelEventHandler(dialogBox_FileOK);
			dialogBox.Title = "Browse to a Netscape PREFS.JS file...";
			dialogBox.Filter = "Netscape Prefs.js (prefs.js) | prefs.js";
			dialogBox.ShowDialog();
		}

		/// <summary>
		/// Runs only for an accepted file, and CheckFileExists makes sure it exists. e.Cancel is
		/// not set, so the dialog closes even when the path is a duplicate.
		/// </summary>
		private void dialogBox_FileOK(object sender, CancelEventArgs e) {
			int changed = addToNetscapeBox(dialogBox.FileName);
			if (changed == 0)
				MessageBox.Show("The path is already in the list.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void listBoxNetscape_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Delete is enabled on any selection change. It is disabled again after a delete or
			// when Netscape cleaning is turned off.
			buttonNetscapeDelete.Enabled = true;
		}

		private void buttonNetscapeDelete_Click(object sender, System.EventArgs e) {
			// create a string array out of the selected paths
			string[] paths = new string[listBoxNetscape.SelectedItems.Count];
			// The selection is copied first, because removing items while reading SelectedItems
			// would change the collection being read.
			listBoxNetscape.SelectedItems.CopyTo(paths, 0);

			// remove each path
			for (int i = 0; i < paths.Length; i++)
				listBoxNetscape.Items.Remove(paths[i]);
		
			labelNetscape.Text = "Total: " + listBoxNetscape.Items.Count;
			buttonNetscapeDelete.Enabled = false;
			buttonApply.Enabled = true;
		}

		private void checkBoxProgressScreen_CheckedChanged(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
		}

		private void buttonLoad_Click(object sender, System.EventArgs e) {
			COMManager newShell = new COMManager();
			newShell.registerProgram();
			// The success message follows registerProgram directly; nothing here checks a result.
			MessageBox.Show("CyberClean has successfully integrated into the Windows shell.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void buttonUnload_Click(object sender, System.EventArgs e) {
			COMManager newShell = new COMManager();
			newShell.unRegisterProgram();
			MessageBox.Show("CyberClean has successfully unloaded itself from the Windows shell.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private void checkBoxNetscape_CheckedChanged(object sender, System.EventArgs e) {
			enableApplyButton(null, null);
			adjustNetscape();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e) {
			// StartupPath and HELP_FILENAME are joined with no separator added, so any separator
			// must come from the constant.
			Help.ShowHelp(this, Application.StartupPath + Data.Constants.HELP_FILENAME, "settings.htm");
		}
	}
}
