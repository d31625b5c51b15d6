/*
 * Edits the debris list held by the CleanManager passed in. The constructor fills a multi-select
 * list box from FileDebris.ListAsString. The add and remove handlers then change FileDebris and
 * the list box together, keeping the two in step. The total label is refreshed after each change,
 * and Remove is enabled only while something is selected. OK just closes the form, because every
 * change has already been applied to the cleaner.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CYCore;

namespace Display
{
	/// <summary>
	/// Lists the user's own debris (files and folders cleaned with the rest) and lets the user
	/// add and remove entries.
	/// </summary>
	public class frmDebris : System.Windows.Forms.Form
	{
		/// <summary>
		/// The caller's object, edited directly, so additions and removals reach it at once rather
		/// than on close.
		/// </summary>
		private CleanManager cleaner;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ListBox listBox;
		private System.Windows.Forms.Label labelTotal;
		private System.Windows.Forms.Button buttonAddFiles;
		private System.Windows.Forms.Button buttonAddFolder;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.Container components = null;

		public frmDebris(CleanManager cleaner, Bitmap image)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Read from the parameter, since the field is only assigned below; a null cleaner
			// fails here before anything is stored.
			this.Text = cleaner.Title;

			// Without an image, the picture box stays an empty grey band above the title.
			if(image != null)
				this.pictureBox.Image = image;

			this.cleaner = cleaner;
			// Entries that no longer exist are listed too, so they can be removed.
			this.listBox.Items.AddRange(this.cleaner.FileDebris.ListAsString);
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
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelDescription = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.listBox = new System.Windows.Forms.ListBox();
			this.labelTotal = new System.Windows.Forms.Label();
			this.buttonAddFiles = new System.Windows.Forms.Button();
			this.buttonAddFolder = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(480, 40);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(102)));
			this.labelTitle.Location = new System.Drawing.Point(8, 40);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(424, 24);
			this.labelTitle.TabIndex = 1;
			this.labelTitle.Text = "My Debris";
			this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// labelDescription
			// 
			this.labelDescription.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelDescription.Location = new System.Drawing.Point(16, 64);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(416, 32);
			this.labelDescription.TabIndex = 2;
			this.labelDescription.Text = "The files and folders below are deleted with every clean (securely wiped first while SecureClean is on). A folder is deleted with everything in it.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.listBox,
																					this.labelTotal,
																					this.buttonAddFiles,
																					this.buttonAddFolder,
																					this.buttonRemove});
			this.groupBox1.Location = new System.Drawing.Point(8, 96);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(424, 200);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			// 
			// listBox
			// 
			this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listBox.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.listBox.HorizontalScrollbar = true;
			this.listBox.ItemHeight = 14;
			this.listBox.Location = new System.Drawing.Point(8, 16);
			this.listBox.Name = "listBox";
			this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBox.Size = new System.Drawing.Size(408, 142);
			this.listBox.TabIndex = 0;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			// 
			// labelTotal
			// 
			this.labelTotal.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelTotal.Location = new System.Drawing.Point(8, 168);
			this.labelTotal.Name = "labelTotal";
			this.labelTotal.Size = new System.Drawing.Size(96, 16);
			this.labelTotal.TabIndex = 4;
			this.labelTotal.Text = "Total: 0";
			this.labelTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonAddFiles
			// 
			this.buttonAddFiles.BackColor = System.Drawing.Color.White;
			this.buttonAddFiles.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonAddFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAddFiles.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonAddFiles.Location = new System.Drawing.Point(128, 168);
			this.buttonAddFiles.Name = "buttonAddFiles";
			this.buttonAddFiles.Size = new System.Drawing.Size(88, 23);
			this.buttonAddFiles.TabIndex = 1;
			this.buttonAddFiles.Text = "Add Files...";
			this.buttonAddFiles.Click += new System.EventHandler(this.buttonAddFiles_Click);
			// 
			// buttonAddFolder
			// 
			this.buttonAddFolder.BackColor = System.Drawing.Color.White;
			this.buttonAddFolder.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonAddFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonAddFolder.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonAddFolder.Location = new System.Drawing.Point(224, 168);
			this.buttonAddFolder.Name = "buttonAddFolder";
			this.buttonAddFolder.Size = new System.Drawing.Size(88, 23);
			this.buttonAddFolder.TabIndex = 2;
			this.buttonAddFolder.Text = "Add Folder...";
			this.buttonAddFolder.Click += new System.EventHandler(this.buttonAddFolder_Click);
			// 
			// buttonRemove
			// 
			this.buttonRemove.BackColor = System.Drawing.Color.White;
			this.buttonRemove.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonRemove.Enabled = false;
			this.buttonRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonRemove.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonRemove.Location = new System.Drawing.Point(320, 168);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new System.Drawing.Size(88, 23);
			this.buttonRemove.TabIndex = 3;
			this.buttonRemove.Text = "Remove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.BackColor = System.Drawing.Color.White;
			this.buttonOK.Cursor = System.Windows.Forms.Cursors.Hand;
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonOK.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonOK.Location = new System.Drawing.Point(344, 304);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(88, 23);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// frmDebris
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.ClientSize = new System.Drawing.Size(440, 335);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.buttonOK,
																		  this.groupBox1,
																		  this.labelDescription,
																		  this.labelTitle,
																		  this.pictureBox});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDebris";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The list box count equals the number of debris entries only because every add and remove
		/// touches both.
		/// </summary>
		private void setTotalLabel()
		{
			this.labelTotal.Text = "Total: " + this.listBox.Items.Count;
		}

		/// <summary>
		/// Adds the paths to the debris set and to the list; a path already listed is skipped,
		/// so it is not counted and cleaned twice.
		/// </summary>
		private void addPaths(string[] paths)
		{
			for(int i = 0; i < paths.Length; i++)
			{
				// Contains uses exact string equality, so only an identical path is skipped. For
				// example, if paths holds C:\a.txt twice, the second copy is skipped because the
				// first was just added, but c:\A.txt would still be added.
				if(!this.listBox.Items.Contains(paths[i]))
				{
					this.cleaner.FileDebris.addFiles(paths[i]);
					this.listBox.Items.Add(paths[i]);
				}
			}
			// Refreshed once after the loop rather than for every path.
			setTotalLabel();
		}

		private void buttonAddFiles_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Title = "Add Files to My Debris";
			dialog.Multiselect = true;
			// Typed names of files that do not exist are refused by the dialog itself.
			dialog.CheckFileExists = true;

			if(dialog.ShowDialog(this) == DialogResult.OK)
			{
				this.addPaths(dialog.FileNames);
			}
			// Disposed whether or not the user confirmed.
			dialog.Dispose();
		}

		private void buttonAddFolder_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.Description = "Select a folder to add to My Debris; everything in it is deleted with it.";
			dialog.ShowNewFolderButton = false;

			// The length check keeps an empty path out even when the dialog returns OK.
			if(dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedPath.Length > 0)
			{
				this.addPaths(new string[]{dialog.SelectedPath});
			}
			dialog.Dispose();
		}

		private void buttonRemove_Click(object sender, System.EventArgs e)
		{
			// The selection is copied first because removing items changes SelectedItems.
			object[] toRemove = new object[this.listBox.SelectedItems.Count];
			this.listBox.SelectedItems.CopyTo(toRemove, 0);

			for(int i = 0; i < toRemove.Length; i++)
			{
				// The item's text is the same string that addPaths added or that ListAsString
				// supplied, so it names the entry to drop.
				this.cleaner.FileDebris.removeFile(toRemove[i].ToString());
				this.listBox.Items.Remove(toRemove[i]);
			}
			setTotalLabel();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps Remove usable only while at least one entry is selected.
			this.buttonRemove.Enabled = (this.listBox.SelectedItems.Count > 0);
		}
	}
}
