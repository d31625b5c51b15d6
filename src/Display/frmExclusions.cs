/*
 * Shows a dialog listing the cleaner's cookies in a checkable, sortable list where a checked row
 * marks a cookie to keep out of a clean. The constructor restores saved column widths and fills
 * the list, and only after that hooks the check handler. Each later check or uncheck sends the
 * row's domain and name to the cookie manager as an accept or reject entry and updates the
 * exclusion count. Clicking a header re-sorts by that column, toggling direction on repeat clicks.
 * The Advanced button opens a filter editor and then refills the list, and closing the form saves
 * the column widths back to the settings.
 */
using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using Display.Util;
using Display;
using Data;
using Util;
using CYCore;

namespace Display
{
	public class frmExclusions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.ColumnHeader columnHeaderDomain;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderClassification;
		private System.Windows.Forms.ColumnHeader columnHeaderValue;
		private System.Windows.Forms.ColumnHeader columnHeaderExpDate;
		private System.Windows.Forms.ColumnHeader columnHeaderBrowser;
		private System.Windows.Forms.ListView theView;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAdvanced;
		private System.Windows.Forms.ColumnHeader columnHeaderPath;
		private System.Windows.Forms.Button buttonPlugin;
		private System.Windows.Forms.Label labelTotal;
		private System.Windows.Forms.Label labelTotalExcludes;

		/// <summary>
		/// Member order matches the header order in InitializeComponent and the entries of
		/// columnNames, so a value cast to int indexes both the ListView columns and the name
		/// array.
		/// </summary>
		private enum Columns  {DOMAIN_INDEX, PATH_INDEX, NAME_INDEX, CLASSIFY_INDEX, VALUE_INDEX, EXP_INDEX, BROWSER_INDEX};
		private string[] columnNames = {"Domain", "Path", "Name", "Classification", "Value", "Expires", "Browser"};
		private const string ASCENDING_NAME_ADDITION = " +";
		private const string DESCENDING_NAME_ADDITION = " -";
		/// <summary>
		/// Holds one sort direction per column, all false (ascending) at first, so each column
		/// keeps its last direction when the user switches away and back.
		/// </summary>
		private bool[] columnDescending;
		private ListViewSortByColumn sorter;
		private readonly Color CHECKED_COLOR = Color.Lavender;
		private CleanManager cleaner;
		private int excluded_count;

		private System.ComponentModel.Container components = null;


		public frmExclusions(CleanManager cleaner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The header image comes from frmMain's resources, not this form's own.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxHeader.Image")));
			this.cleaner = cleaner;
			this.sorter = new ListViewSortByColumn();
			this.columnDescending = new bool[this.columnNames.Length];
			this.columnDescending.Initialize();
			// The sorter is attached before the first fill so the Sort call in displayCookies uses
			// it.
			this.theView.ListViewItemSorter = sorter;
	
			//
			// Size the columns
			//
			getColumnWidths();

			this.excluded_count = 0;
			this.displayCookies(cleaner.getCookies(Data.BrowserList.NONE));
			// Subscribed only after the initial fill, so the handler never runs for that fill and
			// does not write the starting states back to the cookie manager.
			this.theView.ItemCheck += new ItemCheckEventHandler(this.theView_ItemCheck);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmExclusions));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.theView = new System.Windows.Forms.ListView();
			this.columnHeaderDomain = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderClassification = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderValue = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderExpDate = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderBrowser = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAdvanced = new System.Windows.Forms.Button();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.buttonPlugin = new System.Windows.Forms.Button();
			this.labelTotal = new System.Windows.Forms.Label();
			this.labelTotalExcludes = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(616, 50);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 102);
			this.label1.Location = new System.Drawing.Point(8, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(576, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Cookie Exclusions";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// theView
			// 
			this.theView.CheckBoxes = true;
			this.theView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeaderDomain,
																					  this.columnHeaderPath,
																					  this.columnHeaderName,
																					  this.columnHeaderClassification,
																					  this.columnHeaderValue,
																					  this.columnHeaderExpDate,
																					  this.columnHeaderBrowser});
			this.theView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.theView.FullRowSelect = true;
			this.theView.GridLines = true;
			this.theView.Location = new System.Drawing.Point(8, 112);
			this.theView.Name = "theView";
			this.theView.Size = new System.Drawing.Size(576, 152);
			this.theView.TabIndex = 2;
			this.theView.View = System.Windows.Forms.View.Details;
			this.theView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.theView_ColumnClick);
			// 
			// columnHeaderDomain
			// 
			this.columnHeaderDomain.Text = "Domain";
			// 
			// columnHeaderPath
			// 
			this.columnHeaderPath.Text = "Path";
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			// 
			// columnHeaderClassification
			// 
			this.columnHeaderClassification.Text = "Classification";
			// 
			// columnHeaderValue
			// 
			this.columnHeaderValue.Text = "Value";
			// 
			// columnHeaderExpDate
			// 
			this.columnHeaderExpDate.Text = "Expiration Date";
			// 
			// columnHeaderBrowser
			// 
			this.columnHeaderBrowser.Text = "Browser";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(576, 32);
			this.label2.TabIndex = 3;
			this.label2.Text = "Checked cookies, shown in lavender, will NOT be cleared when you run a clean.  Th" +
				"e \"Advanced\" button gives you greater control over exclusions, including the abil" +
				"ity to exclude whole domains from a clean. ";
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonOK.Location = new System.Drawing.Point(504, 304);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 6;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAdvanced
			// 
			this.buttonAdvanced.BackColor = System.Drawing.Color.White;
			this.buttonAdvanced.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonAdvanced.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAdvanced.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonAdvanced.Location = new System.Drawing.Point(16, 272);
			this.buttonAdvanced.Name = "buttonAdvanced";
			this.buttonAdvanced.Size = new System.Drawing.Size(80, 23);
			this.buttonAdvanced.TabIndex = 7;
			this.buttonAdvanced.Text = "Advanced";
			this.buttonAdvanced.Click += new System.EventHandler(this.buttonAdvanced_Click);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linkLabel1.Image = ((System.Drawing.Bitmap)(resources.GetObject("linkLabel1.Image")));
			this.linkLabel1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkLabel1.Location = new System.Drawing.Point(8, 304);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(256, 23);
			this.linkLabel1.TabIndex = 8;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Built on Cookie Crusher® Technology";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// buttonPlugin
			// 
			this.buttonPlugin.BackColor = System.Drawing.Color.White;
			this.buttonPlugin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonPlugin.Location = new System.Drawing.Point(104, 272);
			this.buttonPlugin.Name = "buttonPlugin";
			this.buttonPlugin.Size = new System.Drawing.Size(80, 23);
			this.buttonPlugin.TabIndex = 9;
			this.buttonPlugin.Text = "Plug-Ins";
			this.buttonPlugin.Visible = false;
			// 
			// labelTotal
			// 
			this.labelTotal.Location = new System.Drawing.Point(472, 264);
			this.labelTotal.Name = "labelTotal";
			this.labelTotal.Size = new System.Drawing.Size(104, 16);
			this.labelTotal.TabIndex = 10;
			this.labelTotal.Text = "Total: 0";
			this.labelTotal.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelTotalExcludes
			// 
			this.labelTotalExcludes.Location = new System.Drawing.Point(304, 264);
			this.labelTotalExcludes.Name = "labelTotalExcludes";
			this.labelTotalExcludes.Size = new System.Drawing.Size(152, 16);
			this.labelTotalExcludes.TabIndex = 11;
			this.labelTotalExcludes.Text = "Total Exclusions: 0";
			this.labelTotalExcludes.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// frmExclusions
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(594, 335);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelTotalExcludes,
																		  this.labelTotal,
																		  this.buttonPlugin,
																		  this.linkLabel1,
																		  this.buttonAdvanced,
																		  this.buttonOK,
																		  this.label2,
																		  this.theView,
																		  this.label1,
																		  this.pictureBox1});
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "frmExclusions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "frmExclusions";
			this.Closed += new System.EventHandler(this.frmExclusions_Closed);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Rebuilds the list from the given cookies, sorts it by the current sort column, and puts
		/// the direction marker back on that column's header; an empty array leaves an empty list
		/// with both totals at 0.
		/// </summary>
		private void displayCookies(CYClassifiedCookie[] cookies) {
			int i;

			//
			// Clear the listbox
			//
			theView.Items.Clear();
			// The count restarts on every fill, counts the checked cookies, and after that changes
			// only through ItemCheck.
			this.excluded_count = 0;

			//
			// Create an array of ListViewItem objects
			//
			ListViewItem[] items = new ListViewItem[cookies.Length];
			// Row cells follow the Columns order, and the expiry date is formatted as yyyy/MM/dd.
			for(i = 0; i < cookies.Length; i++) {
				//
				// Add the items from the array of ListViewItem objects
				// Must add them all at once
				//
				items[i] = new ListViewItem(new string[] {cookies[i].getDomain(), cookies[i].getPath(), 
															 cookies[i].getName(), cookies[i].getClassification().ToString(),
															 cookies[i].getValue(), 
															 cookies[i].getExpDate().ToString("yyyy/MM/dd"), 
															 cookies[i].Browser.ToString()});
				//
				// Checkboxes
				//
				items[i].Checked = cookies[i].isExcluded;
				// Checked rows are coloured here because ItemCheck, which otherwise keeps the
				// colour in step, does not handle these initial states.
				if(items[i].Checked) { items[i].BackColor = CHECKED_COLOR; this.excluded_count++; }
			}
			theView.Items.AddRange(items);
			//
			// Label
			//
			this.setLabel();
			// Resets the wait cursor that theView_ColumnClick may have set.
			System.Windows.Forms.Cursor.Current = Cursors.Default;
			theView.Sort();
			theView.Columns[sorter.column].Text = columnNames[sorter.column] + 
				(columnDescending[sorter.column] ? DESCENDING_NAME_ADDITION : ASCENDING_NAME_ADDITION);
		}//end displayCookie()

		private void setLabel() {
			// The total counts every row, and the exclusion total is the running excluded_count,
			// not a recount of checked rows.
			labelTotal.Text = "Cookie Count: " + theView.Items.Count; 
			labelTotalExcludes.Text =  "Total Exclusions: " + excluded_count;

		}//end setLabel()
		
		/// <summary>
		/// Saves the current column widths into the cleaner's settings, the reverse of
		/// getColumnWidths; it runs when the form closes.
		/// </summary>
		private void setColumnWidths() {
			Settings settings = cleaner.Settings;
			ListView.ColumnHeaderCollection columns = theView.Columns;

			settings.excludeDomainSize = columns[(int)Columns.DOMAIN_INDEX].Width;
			settings.excludePathSize = columns[(int)Columns.PATH_INDEX].Width;
			settings.excludeNameSize = columns[(int)Columns.NAME_INDEX].Width;
			settings.excludeClassifySize = columns[(int)Columns.CLASSIFY_INDEX].Width;
			settings.excludeValueSize = columns[(int)Columns.VALUE_INDEX].Width;
			settings.excludeExpSize = columns[(int)Columns.EXP_INDEX].Width;
			settings.excludeBrowserSize = columns[(int)Columns.BROWSER_INDEX].Width;
		}//end setColumnWidths

		/// <summary>
		/// Applies the saved widths, and any column whose saved width is 0 gets 100 pixels; for
		/// example, with no widths saved yet every column opens at 100.
		/// </summary>
		private void getColumnWidths() {
			Settings settings = cleaner.Settings;
			ListView.ColumnHeaderCollection columns = theView.Columns;

			columns[(int)Columns.DOMAIN_INDEX].Width = settings.excludeDomainSize;
			columns[(int)Columns.PATH_INDEX].Width = settings.excludePathSize;
			columns[(int)Columns.NAME_INDEX].Width = settings.excludeNameSize;
			columns[(int)Columns.CLASSIFY_INDEX].Width = settings.excludeClassifySize;
			columns[(int)Columns.VALUE_INDEX].Width = settings.excludeValueSize;
			columns[(int)Columns.EXP_INDEX].Width = settings.excludeExpSize;
			columns[(int)Columns.BROWSER_INDEX].Width = settings.excludeBrowserSize;

			for(int i = 0; i < columns.Count; i++) {
				if(columns[i].Width == 0) columns[i].Width = 100; //default case
			}
		}//end getColumnWidths


		#region event handlers
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Clicking the current sort column flips its direction; clicking another clears the marker
		/// from the old header and sorts the new one in that column's remembered direction. For
		/// example, clicking Name twice from a Domain sort shows "Name +" and then "Name -".
		/// </summary>
		private void theView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
			if(sorter.column == e.Column) {
				columnDescending[e.Column] = !columnDescending[e.Column];
				sorter.descending = columnDescending[e.Column];
				theView.Columns[e.Column].Text = columnNames[e.Column] + 
					(columnDescending[e.Column] ? DESCENDING_NAME_ADDITION : ASCENDING_NAME_ADDITION);
			} else {
				theView.Columns[sorter.column].Text = columnNames[sorter.column];
				sorter.column = e.Column;
				sorter.descending = columnDescending[e.Column];
				theView.Columns[e.Column].Text = columnNames[e.Column] + (columnDescending[e.Column] ? DESCENDING_NAME_ADDITION : ASCENDING_NAME_ADDITION);
			}
			theView.Sort();
			System.Windows.Forms.Cursor.Current = Cursors.Default;
		}

		private void buttonAdvanced_Click(object sender, System.EventArgs e)
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmMain));
			Bitmap header = ((System.Drawing.Bitmap)(resources.GetObject("pictureBoxSmallHeader.Image")));

			// Compacts the cookie manager's lists before the filter editor shows them.
			this.cleaner.CookieManager.compress();

			//
			// Display list box of details
			//
			frmListBox frm = new frmListBox(this.cleaner.Title, header, "Exclusions Filter List",
				"Click the \"Add\" or \"Edit\" buttons to add domains or specific cookies from domains to the \"Always\" or \"Never\" exclude lists.  You may use wildcards; click \"Help\" for more information.",
				this.cleaner.CookieManager);
			// Only after this call returns is the list refilled from the cleaner, so edits made in
			// the filter editor show up in the rows.
			frm.getResponse();

			//
			// Redisplay ListBox
			//
			displayCookies(cleaner.getCookies(Data.BrowserList.NONE));
		}

		/// <summary>
		/// e.NewValue is the state about to be applied, so colour, filter entry and count all
		/// follow the new state.
		/// </summary>
		private void theView_ItemCheck(Object sender, ItemCheckEventArgs e) {
			ListViewItem item = theView.Items[e.Index];
			item.BackColor = e.NewValue == CheckState.Checked ? CHECKED_COLOR : Color.White;
			if (e.NewValue == CheckState.Checked) {
				// The address uses only the domain and name cells; the path is not part of it, so
				// rows that differ only in path map to the same entry.
				CookieAddress address = new CookieAddress(new HostName(item.SubItems[(int)Columns.DOMAIN_INDEX].Text), 
					item.SubItems[(int)Columns.NAME_INDEX].Text);
				this.cleaner.CookieManager.addAccept(address);
				this.excluded_count++;
			} else {
				CookieAddress address = new CookieAddress(new HostName(item.SubItems[(int)Columns.DOMAIN_INDEX].Text),
					item.SubItems[(int)Columns.NAME_INDEX].Text);
				// Unchecking adds a reject entry rather than removing the earlier accept.
				this.cleaner.CookieManager.addReject(address);
				this.excluded_count--;
			}
			setLabel();

		}//end theView_ItemCheck()

		private void frmExclusions_Closed(object sender, System.EventArgs e)
		{
			setColumnWidths();
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Opens the web page in the user's browser.
			BrowserUtil.launchURL("http://www.vendor.example/cookie/");
		}



		#endregion
	}
}
