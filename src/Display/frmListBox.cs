/*
 * Lets the user view and edit a FilterManager's cookie exclusion lists in a modal dialog. The
 * Always and Never radio buttons choose whether the accept list or the reject list is loaded into
 * the list box. Add, Edit and Delete change the manager and the list box together, so the two stay
 * in step. getResponse shows the dialog and, once it closes, returns the shown entries as strings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Data;
using FilterLists;

namespace Display
{
	public class frmListBox : System.Windows.Forms.Form
	{
		private const string HELP_TOPIC = "cookie_exclusions.htm";
		
		/// <summary>
		/// Holds the accept and reject lists that every list change is written to; it must be set
		/// before any radio button handler runs.
		/// </summary>
		private FilterManager manager;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBox1;
		protected System.Windows.Forms.ListBox listBox;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Label labelTotal;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonAlways;
		private System.Windows.Forms.RadioButton radioButtonNever;
		private System.ComponentModel.Container components = null;


		public frmListBox(string caption, Bitmap image, string title, string description, FilterManager manager) 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = caption;
			
			if(image != null)
				this.pictureBox.Image = image;
			
			this.labelTitle.Text = title;
			this.labelDescription.Text = description;
			this.manager = manager;
			// Checking Always raises its CheckedChanged handler, which fills the list from
			// manager.getAccepts(). This is why manager is assigned on the line above.
			this.radioButtonAlways.Checked = true;
			this.setTotalLabel();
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
		    
		    pictureBox = new System.Windows.Forms.PictureBox();
		    labelTitle = new System.Windows.Forms.Label();
		    labelDescription = new System.Windows.Forms.Label();
		    buttonOK = new System.Windows.Forms.Button();
		    groupBox1 = new System.Windows.Forms.GroupBox();
		    label1 = new System.Windows.Forms.Label();
		    radioButtonNever = new System.Windows.Forms.RadioButton();
		    radioButtonAlways = new System.Windows.Forms.RadioButton();
		    labelTotal = new System.Windows.Forms.Label();
		    buttonDelete = new System.Windows.Forms.Button();
		    buttonEdit = new System.Windows.Forms.Button();
		    buttonAdd = new System.Windows.Forms.Button();
		    listBox = new System.Windows.Forms.ListBox();
		    buttonHelp = new System.Windows.Forms.Button();
		    groupBox1.SuspendLayout();
		    SuspendLayout();
		    pictureBox.Name = "pictureBox";
		    pictureBox.Size = new System.Drawing.Size(432, 40);
		    pictureBox.TabIndex = 0;
		    pictureBox.TabStop = false;
		    labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    labelTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(102)));
		    labelTitle.Location = new System.Drawing.Point(8, 40);
		    labelTitle.Name = "labelTitle";
		    labelTitle.Size = new System.Drawing.Size(376, 24);
		    labelTitle.TabIndex = 8;
		    labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		    labelDescription.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    labelDescription.Location = new System.Drawing.Point(16, 64);
		    labelDescription.Name = "labelDescription";
		    labelDescription.Size = new System.Drawing.Size(368, 48);
		    labelDescription.TabIndex = 7;
		    labelDescription.Text = "label2";
		    buttonOK.BackColor = System.Drawing.Color.White;
		    buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
		    buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    buttonOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    buttonOK.Location = new System.Drawing.Point(304, 320);
		    buttonOK.Name = "buttonOK";
		    buttonOK.TabIndex = 4;
		    buttonOK.Text = "OK";
		    buttonOK.Click += new System.EventHandler(buttonOK_Click);
		    groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
									label1,
									radioButtonNever,
									radioButtonAlways,
									labelTotal,
									buttonDelete,
									buttonEdit,
									buttonAdd,
									listBox});
		    groupBox1.Location = new System.Drawing.Point(8, 112);
		    groupBox1.Name = "groupBox1";
		    groupBox1.Size = new System.Drawing.Size(376, 200);
		    groupBox1.TabIndex = 6;
		    groupBox1.TabStop = false;
		    label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    label1.Location = new System.Drawing.Point(136, 16);
		    label1.Name = "label1";
		    label1.Size = new System.Drawing.Size(224, 24);
		    label1.TabIndex = 10;
		    label1.Text = "exclude the following items from cleans:";
		    label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		    radioButtonNever.Cursor = System.Windows.Forms.Cursors.Hand;
		    radioButtonNever.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    radioButtonNever.Location = new System.Drawing.Point(80, 16);
		    radioButtonNever.Name = "radioButtonNever";
		    radioButtonNever.Size = new System.Drawing.Size(88, 24);
		    radioButtonNever.TabIndex = 9;
		    radioButtonNever.Text = "Never";
		    radioButtonNever.CheckedChanged += new System.EventHandler(radioButtonNever_CheckedChanged);
		    radioButtonAlways.Cursor = System.Windows.Forms.Cursors.Hand;
		    radioButtonAlways.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    radioButtonAlways.Location = new System.Drawing.Point(16, 16);
		    radioButtonAlways.Name = "radioButtonAlways";
		    radioButtonAlways.Size = new System.Drawing.Size(64, 24);
		    radioButtonAlways.TabIndex = 8;
		    radioButtonAlways.Text = "Always";
		    radioButtonAlways.CheckedChanged += new System.EventHandler(radioButtonAlways_CheckedChanged);
		    labelTotal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    labelTotal.Location = new System.Drawing.Point(16, 168);
		    labelTotal.Name = "labelTotal";
		    labelTotal.Size = new System.Drawing.Size(100, 16);
		    labelTotal.TabIndex = 7;
		    labelTotal.Text = "Total: 0";
		    labelTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    buttonDelete.BackColor = System.Drawing.Color.White;
		    buttonDelete.Cursor = System.Windows.Forms.Cursors.Hand;
		    buttonDelete.Enabled = false;
		    buttonDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    buttonDelete.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    buttonDelete.Location = new System.Drawing.Point(288, 168);
		    buttonDelete.Name = "buttonDelete";
		    buttonDelete.TabIndex = 2;
		    buttonDelete.Text = "Delete";
		    buttonDelete.Click += new System.EventHandler(buttonDelete_Click);
		    buttonEdit.BackColor = System.Drawing.Color.White;
		    buttonEdit.Cursor = System.Windows.Forms.Cursors.Hand;
		    buttonEdit.Enabled = false;
		    buttonEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    buttonEdit.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    buttonEdit.Location = new System.Drawing.Point(208, 168);
		    buttonEdit.Name = "buttonEdit";
		    buttonEdit.TabIndex = 1;
		    buttonEdit.Text = "Edit";
		    buttonEdit.Click += new System.EventHandler(buttonEdit_Click);
		    buttonAdd.BackColor = System.Drawing.Color.White;
		    buttonAdd.Cursor = System.Windows.Forms.Cursors.Hand;
		    buttonAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    buttonAdd.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    buttonAdd.Location = new System.Drawing.Point(128, 168);
		    buttonAdd.Name = "buttonAdd";
		    buttonAdd.TabIndex = 0;
		    buttonAdd.Text = "Add";
		    buttonAdd.Click += new System.EventHandler(buttonAdd_Click);
		    listBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		    listBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    listBox.HorizontalExtent = 100;
		    listBox.HorizontalScrollbar = true;
		    listBox.ItemHeight = 14;
		    listBox.Location = new System.Drawing.Point(8, 40);
		    listBox.Name = "listBox";
		    listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
		    listBox.Size = new System.Drawing.Size(360, 114);
		    listBox.Sorted = true;
		    listBox.TabIndex = 6;
		    listBox.KeyDown += new System.Windows.Forms.KeyEventHandler(listBox_KeyDown);
		    listBox.SelectedIndexChanged += new System.EventHandler(listBox_SelectedIndexChanged);
		    buttonHelp.BackColor = System.Drawing.Color.White;
		    buttonHelp.Cursor = System.Windows.Forms.Cursors.Hand;
		    buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		    buttonHelp.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		    buttonHelp.Location = new System.Drawing.Point(16, 320);
		    buttonHelp.Name = "buttonHelp";
		    buttonHelp.TabIndex = 3;
		    buttonHelp.Text = "Help";
		    buttonHelp.Click += new System.EventHandler(buttonHelp_Click);
		    AcceptButton = buttonOK;
		    AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		    BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
		    ClientSize = new System.Drawing.Size(394, 351);
		    Controls.AddRange(new System.Windows.Forms.Control[] {
									 buttonHelp,
									 groupBox1,
									 buttonOK,
									 labelDescription,
									 labelTitle,
									 pictureBox});
		    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    MaximizeBox = false;
		    Name = "frmListBox";
		    ShowInTaskbar = false;
		    StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    groupBox1.ResumeLayout(false);
		    ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Shows the count of entries in the list, for example three entries give "Total: 3".
		/// Called after every change to the list.
		/// </summary>
		protected void setTotalLabel() 
		{
			this.labelTotal.Text = "Total: " + this.listBox.Items.Count;
		}
		
		
		/// <summary>
		/// ShowDialog blocks until the form closes, so the items are read only after the user has
		/// finished editing.
		/// </summary>
		public virtual string[] getResponse() 
		{
			this.ShowDialog();
			string[] reply = new String[this.listBox.Items.Count];

			for(int i = 0; i < this.listBox.Items.Count; i++) 
			{
				reply[i] = this.listBox.Items[i].ToString();
			}
			setTotalLabel();
			return reply;
		}
		

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			frmAddToFilterList dialog = new frmAddToFilterList(this.Text);
			
			CookieAddress add = dialog.getResponse();
			
			if(add != null) 
			{
				// The selected radio button decides which list receives the new address. The
				// sorted list box then places it in order.
				if(this.radioButtonAlways.Checked) 
				{
					//Always exclude this cookie item
					manager.addAccept(add);
				}
				else 
				{
					//Never exclude this cookie item
					manager.addReject(add);
				}
				this.listBox.Items.Add(add);
			}
			setTotalLabel();
		}
			
		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
			if(this.listBox.SelectedItems.Count == 1) 
			{
				// The selected entry is turned back into a CookieAddress by parsing its display
				// string. The button is enabled only when exactly one entry is selected.
				frmAddToFilterList dialog = new frmAddToFilterList(CookieAddress.parse(this.listBox.SelectedItem.ToString()), this.Text);
				CookieAddress edit = dialog.getResponse();
			
				if(edit != null) 
				{
					if(this.radioButtonAlways.Checked) 
					{
						manager.removeAccept(CookieAddress.parse(this.listBox.SelectedItem.ToString()));
						manager.addAccept(edit);
					}
					else 
					{
						manager.removeReject(CookieAddress.parse(this.listBox.SelectedItem.ToString()));
						manager.addReject(edit);
					}
					// Removes the old entry and adds the edited one, which the sorted list box
					// puts in its new position.
					this.listBox.Items.Remove(this.listBox.SelectedItem);
					this.listBox.Items.Add(edit);
				}
			}
			setTotalLabel();
		}
		
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}				

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// The selection is copied first because removing items changes SelectedItems while it
			// is being walked.
			object[] toDelete = new object[this.listBox.SelectedItems.Count];
			this.listBox.SelectedItems.CopyTo(toDelete, 0);
			
			for(int i = 0; i < toDelete.Length; i++) 
			{
				// Unlike Edit, this calls manager.remove without checking which radio button is
				// selected.
				this.manager.remove(CookieAddress.parse(toDelete[i].ToString()));
				this.listBox.Items.Remove(toDelete[i]);
			}
			
			setTotalLabel();
		}
		
		private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.buttonEdit.Enabled = (this.listBox.SelectedItems.Count == 1);
			this.buttonDelete.Enabled = (this.listBox.SelectedItems.Count > 0);
		}

		private void listBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete) 
			{
				// Passes null EventArgs, which buttonDelete_Click never reads.
				buttonDelete_Click(sender, null);
			}
		}

		
		private void radioButtonAlways_CheckedChanged(object sender, System.EventArgs e)
		{
			// Clears the list and reloads it, so it shows only the chosen list from the manager.
			this.listBox.Items.Clear();
			this.listBox.Items.AddRange(this.manager.getAccepts());
			setTotalLabel();
		}

		private void radioButtonNever_CheckedChanged(object sender, System.EventArgs e)
		{
			this.listBox.Items.Clear();
			this.listBox.Items.AddRange(this.manager.getRejects());
			setTotalLabel();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, Application.StartupPath + Data.Constants.HELP_FILENAME, HELP_TOPIC);
		}
	}
}
