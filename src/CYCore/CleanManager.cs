using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Resources;
using System.Security.Cryptography;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

using CYCore.CleanEvents;

namespace CYCore {
	/// <summary>
	/// Primary Clean Manager class.
	/// Directs every facet of clean operations.
	/// </summary>
	public class CleanManager : ICleanEvents {
        private readonly User userManager;
		private readonly WebBrowser.Browser[] browsers;
        private readonly Settings settings;
        private Display.frmMain    main_form;
        
        private CYDebris.FileDebris fileDebris;
		
        private readonly WebBrowser.CookieAddressFile alwaysFile;
		private readonly WebBrowser.CookieAddressFile neverFile;
		private readonly FilterLists.FilterManager cookieManager;
		
		private Data.BrowserList browser_in_progress;
		
		private bool command_line;
		
		#region events
		
		/// <summary>
		/// Event is generated when a wipe has completed.
		/// </summary>
		public event WipeCompleteEventHandler WipeComplete;
		
		/// <summary>
		/// Event is generated when a delete has completed.
		/// </summary>
		public event DeleteCompleteEventHandler DeleteComplete;

		/// <summary>
		/// Event is generated when the clean process starts.
		/// </summary>
		public event EventHandler CleanStart;

        /// <summary>
        /// Event relays the block advances of the browsers and the file debris.
        /// </summary>
        public event EventHandler AdvanceBlock;

		/// <summary>
		/// Event is generated when a new clean phase starts.
		/// </summary>
		public event CleanEventHandler NewPhase;

        /// <summary>
        /// Event is generated when the clean process ends.
        /// </summary>
        public event EventHandler CleanEnd;

		#endregion

		#region event invokers

		/// <summary>
		/// Method invokes the event signifying the start of the clean process.
		/// </summary>
		public virtual void onCleanStart(object sender, EventArgs e) {
            if (CleanStart != null) {
                CleanStart(this, e);
            }
		}

        /// <summary>
        /// Method invokes the secondary event that is produced during the cleaning process.
        /// </summary>
        public virtual void onNewPhase(CleanInfo c) {
            if (NewPhase != null) {
                NewPhase(this, c);
            }
		}

        /// <summary>
        /// Method invokes the event signifying that a block has been advanced.
        /// </summary>
        public virtual void onAdvanceBlock(object sender, EventArgs e) {
            if (AdvanceBlock != null) {
                AdvanceBlock(this, e);
            }
		}

		/// <summary>
		/// Method invokes individual event for every wipe done.
		/// </summary>
		public virtual void onWipeComplete(WipeInfo r) {
			if (WipeComplete != null) {
				WipeComplete(this, r);
            }
		}
		
		/// <summary>
		/// Method invokes individual event for every delete done.
		/// </summary>
		public virtual void onDeleteComplete(DeleteInfo d) {
			if (DeleteComplete != null) {
				DeleteComplete(this, d);
            }
		}

		/// <summary>
		/// Method invokes the event signifying the end of the clean process.
		/// </summary>
		public virtual void onCleanEnd(object sender, EventArgs e) {
            if (CleanEnd != null) {
                CleanEnd(this, e);
            }
        }

		#endregion

		/// <summary>
		/// Method returns the saved settings for the program.
		/// </summary>
		public Settings Settings {
			get { return settings; }
		}
		
		/// <summary>
		/// Method sets a reference in this object so that the main form can be called schedule commands.
		/// </summary>
		public Display.frmMain GUI {
			get { return main_form; }
			set { main_form = value; }
		}
		
		/// <summary>
		/// Method returns the cookie exclusion manager for this program.
		/// </summary>
		public FilterLists.FilterManager CookieManager {
			get { return cookieManager; }
        }

        public string Title {
            get { return Data.Constants.TITLE; }
        }

        public string AppPath {
            get { return Application.StartupPath; }
        }

        public CYDebris.FileDebris FileDebris {
            get { return fileDebris; }
        }

        public User UserManager {
            get { return userManager; }
        }

		public bool Licensed {
			get { return userManager.isLicensed(); }
        }

        /// <summary>
		/// Command line constructor; wipes the files given.
		/// </summary>
		/// <param name="files">Files to wipe, separated by the command line divider</param>
        public CleanManager(string files) {
            this.command_line = true;
            settings = new Settings(new Config.RegistryConfiguration());

            // The constructor argument holds files joined by the divider, such as "a.txt|b.txt".
            userManager = new User(this, settings.userName, settings.orderNumber, settings.licenseNumber);

            fileDebris = new CYDebris.FileDebris(Util.StringUtil.splitString(files, Data.Constants.COMMAND_LINE_DIVIDE));

            // The wipe runs inside the constructor; the browsers and cookie lists are never
            // created on this path.
            cleanFiles(this.command_line);
        }

		/// <summary>
		/// Primary constructor.
		/// </summary>
		public CleanManager() {
			command_line = false;
            settings = new Settings(new Config.RegistryConfiguration());
			settings.Path = Application.ExecutablePath;

            userManager = new User(this, settings.userName, settings.orderNumber, settings.licenseNumber);

            // Shell registration happens once, and the flag is cleared so later starts skip it.
            if (Settings.shellIntegrate) {
				new CYShell.COMManager().registerProgram();
				settings.shellIntegrate = false;
			}

			// set-up connections to each browser interface
			browsers = new WebBrowser.Browser[Data.Constants.BROWSER_QTY];
			browsers[0] = new WebBrowser.IE.InternetExplorer(this);
			
			browsers[1] = new WebBrowser.Mozilla.Netscape(this);

            // Both browsers and the debris relay block advances through one handler so the status
            // window sees one stream.
            browsers[0].AdvanceBlock += new EventHandler(onAdvanceBlock);
            browsers[1].AdvanceBlock += new EventHandler(onAdvanceBlock);

            // File clean-up
			alwaysFile = new WebBrowser.CookieAddressFile(Application.StartupPath + @"\always.dat");
			neverFile  = new WebBrowser.CookieAddressFile(Application.StartupPath + @"\never.dat");

			// Kept cookie addresses go to the accept list and refused ones to the reject list.
			cookieManager = new FilterLists.FilterManager(
				alwaysFile.getCookieAddresses(),
				null, // no skip files
				neverFile.getCookieAddresses());
				
			fileDebris = new CYDebris.FileDebris(settings.fileDebris);
            fileDebris.AdvanceBlock += new EventHandler(onAdvanceBlock);

            // initialize form
			main_form = new Display.frmMain(this);
		}

		#region program start

		/// <summary>
		/// Main entry point for the clean manager. If necessary then the clean will commence.
		/// </summary>
		[STAThread]
        private static void Main(string[] args) {

            CleanManager cleaner;

            // Each switch returns without starting the message loop; any other first argument
            // starts the normal window.
            if (args.Length > 0) {
                switch (args[0].ToLower()) {
                    case "/load": {
                            new CYShell.COMManager().registerProgram();
                            return;
                        }
                    case "/unload": {
                            new CYShell.COMManager().unRegisterProgram();
                            return;
                        }
                    case Data.Constants.AUTOCLEAN_SWITCH: {
                            cleaner = new CleanManager();
                            cleaner.clean(cleaner.Settings.displayProgressScreen, true);
                            return;
                        }
                    case "/wipe": {
                            // A wipe with no file list does nothing.
                            if (args.Length == 1 || args[1] == null || args[1].Length == 0)
                                return;
                            cleaner = new CleanManager(args[1]);
                            return;
                        }
                }
            }

			cleaner = new CleanManager();
			Application.Run(cleaner.GUI);
        }

        #endregion

		#region interface methods

		/// <summary>
		/// Method counts the number of IE5 "index.dat" files in the clean location.
		/// </summary>
		/// <returns>Number of INDEX.DAT files.</returns>
		public int getIndexDatCount() {
			WebBrowser.IE.InternetExplorer ie = (WebBrowser.IE.InternetExplorer)browsers[0];
			return ie.countIndexDat();
		}
		
		/// <summary>
		/// Method counts the number of Cache files in either the browser CACHE or CACHE.IE5
		/// </summary>
		/// <param name="type">Browser Location</param>
		/// <returns>Number of Cache Files</returns>
		/// <remarks>
		/// <para>IE    = C:\Windows\TEMPORARY INTERNET FILES</para>
		/// <para>IE5   = C:\Windows\TEMPORARY INTERNET FILES\CONTENT.IE5\Index.dat</para>
		/// <para>MOZ5  = C:\Program Files\Netscape\CurrentUser\Cache</para>
		/// <para>MOZ5' = C:\Winodws\APPLIC~1\NETSCAPE\CurrentUser\CACHE</para>
		/// </remarks>
		public int getCacheCount(Data.BrowserList type) {
            if (type == Data.BrowserList.NONE) {
                int cnt = 0;
                for (int i = 0; i < Data.Constants.BROWSER_QTY; ++i) { cnt += browsers[i].countCache(); }
                return cnt;
            } else {
                // The enum's hash code is its underlying value, so IE maps to slot 0 and NETSCAPE
                // to slot 1 of the browsers array; NONE is handled above and must not reach this
                // index.
                return browsers[type.GetHashCode()].countCache();
            }
		}

		/// <summary>
		/// Method counts the cookies found in the browsers specified.
		/// </summary>
		/// <param name="type">Browser Location</param>
		/// <returns>Count of Cookies Found</returns>
		/// <remarks>Does not include excluded cookies.</remarks>
		/// <seealso cref="getCookieExcludesCount"/>
		public int getCookieCount(Data.BrowserList type) {
			if (type == Data.BrowserList.NONE) {
				int cnt = 0;
				for (int i = 0; i < Data.Constants.BROWSER_QTY; ++i) { cnt += browsers[i].countCookies(); }
				return cnt;
			} else {
				return browsers[type.GetHashCode()].countCookies();
			}
		}
		
		/// <summary>
		/// Method counts the cookies that are excluded in the browsers specified.
		/// </summary>
		/// <param name="type">Browser Location</param>
		/// <returns>Count of Cookies Found</returns>
		/// <remarks>Does not include normal cookies.</remarks>
		public int getCookieExcludesCount(Data.BrowserList type) {
			int cnt = 0;
			foreach (Data.CYClassifiedCookie cookie in getCookies(type))
				if (cookie.isExcluded)
					++cnt;

			return cnt;
		}
		
		/// <summary>
		/// Method returns every Cookie found in the browsers specified.
		/// </summary>
		/// <param name="type">Browser Location</param>
		/// <returns>Array of Cookies</returns>
		public Data.CYClassifiedCookie[] getCookies(Data.BrowserList type) {
			if (type == Data.BrowserList.NONE) {
				ArrayList list = new ArrayList();
				// The loop index is cast back to the browser enum, which relies on browser slot i
				// matching enum value i.
				for (int i = 0; i < Data.Constants.BROWSER_QTY; ++i) { list.AddRange(fromClassifiedToCyClassified(browsers[i].getCookies(), (Data.BrowserList)i)); }
				return (Data.CYClassifiedCookie[])list.ToArray(Type.GetType("Data.CYClassifiedCookie"));
			}
			return fromClassifiedToCyClassified(browsers[type.GetHashCode()].getCookies(), type);
		}

		/// <summary>
		/// Method changes a classified unknown cookie into a classified known cookie.
		/// </summary>
		/// <param name="cookies">List of Classified Cookies</param>
		/// <param name="type">Browser Location</param>
		/// <returns>List of CYClassified Cookies</returns>
		private Data.CYClassifiedCookie[] fromClassifiedToCyClassified(Data.ClassifiedCookie[] cookies, Data.BrowserList type) {
			bool excluded;
			Data.CYClassifiedCookie[] list = new Data.CYClassifiedCookie[cookies.Length];

			for (int i = 0; i < cookies.Length; i++) {
				// A cookie is marked excluded only when its address is characterized as ACCEPT,
				// that is, it appears on the always-keep list.
				excluded = cookieManager.characterize(cookies[i].Address) == Data.CookieAction.ACCEPT;

				list[i] = new Data.CYClassifiedCookie(
					cookies[i].Domain,
					cookies[i].Path,
					cookies[i].Name,
					cookies[i].Value,
					cookies[i].CreationDate,
					cookies[i].ExpDate,
					cookies[i].Secure,
					excluded,
					type);
			}
			return list;
		}

		/// <summary>
		/// Method sets the cookie exclusion list.
		/// </summary>
		/// <param name="excludes">List of excluded cookies</param>
		public void setCookieExclusions(Data.CookieAddress[] excludes) {
			// remove old list
			cookieManager.empty();
			// change to new exclusion list
			cookieManager.addAccept(excludes);
		}

		/// <summary>
		/// Method counts the number of History files in the clean location.
		/// </summary>
		/// <param name="type">Browser Location</param>
		/// <returns>Number of History Items</returns>
		public int getHistoryCount(Data.BrowserList type) {
			if (type == Data.BrowserList.NONE) {
				int cnt = 0;
				for (int i = 0; i < Data.Constants.BROWSER_QTY; ++i) { cnt += browsers[i].countHistory(); }
				return cnt;
			} else {
				return browsers[type.GetHashCode()].countHistory();
			}
		}

		/// <summary>
		/// Method counts the number of "Stuff You Type In" history items in the clean location.
		/// </summary>
		/// <param name="type">Browser Location</param>
		/// <returns>Number of Address Items</returns>
		public int getAddressCount(Data.BrowserList type) {
			if (type == Data.BrowserList.NONE) {
				int cnt = 0;
				for (int i = 0; i < Data.Constants.BROWSER_QTY; ++i) { cnt += browsers[ i].countAddresses(); }
				return cnt;
			} else {
				return browsers[type.GetHashCode()].countAddresses();
			}
		}

		/// <summary>
		/// Method counts the number of Files and Directories.
		/// </summary>
		/// <returns>Number of Files and Directories</returns>
		/// <remarks>
		/// This method provides both counts: the number of files to exist
		/// in the directory and actual number of directories and files.
		/// The former is faster but the latter is more exact.
		/// </remarks>
		public int getFileDebrisCount(bool extended_count) {
            // Outside the command line mode the current debris list is saved to the settings on
            // every count, so the registry follows the list.
            if (command_line == false) { Settings.fileDebris = fileDebris.ListAsString; }

			// True returns the exact walk of files and directories; false returns the faster
			// stored total.
			if (extended_count) {
				return fileDebris.FileCount;
			} else {
				return fileDebris.Total;
			}
		}

		/// <summary>
		/// Method deletes all file and directories specified.
		/// </summary>
		/// <param name="command_line">Are we running in command line?</param>
		public void cleanFiles(bool command_line) {
            Data.DebrisList debris;
			
			if (command_line) {
				debris = Data.DebrisList.COMMAND_LINE;
				
				// Ask user to continue
				ResourceManager resources = new ResourceManager(typeof(Display.frmMain));
                // The user sees every file queued for wiping and must confirm before anything is
                // touched.
                Display.frmDialogTextbox actionbox = new Display.frmDialogTextbox((Bitmap)resources.GetObject("pictureBoxMediumHeader.Image"), Title, fileDebris.getAllFiles());
				
				// Declining returns before a status window or any event, so no clean start or end
				// is raised.
				if (actionbox.getResponse() == false) { actionbox.Dispose(); return; }
				actionbox.Dispose();
				
				// Start status window
                Display.frmStatus status = new Display.frmStatus(this, true, fileDebris.Total);
                status.Show();
				
				onCleanStart(this, null);
				onNewPhase(new CleanInfo(Data.BrowserList.NONE, debris));
			} else {
				debris = Data.DebrisList.MY_DEBRIS;
			}

            CleanResults cleanResult;
			
			// Wiping happens only when secure cleaning is enabled and at least one pass is
			// configured; otherwise files are only deleted.
			if (Settings.disableSecureClean == false && Settings.numOfWipes > 0) {
				// 25 matches the debris block size used for progress advances.
				cleanResult = fileDebris.clean(Settings.numOfWipes, Data.Constants.MYDEBRIS_BLOCK_SIZE);
				onWipeComplete(new WipeInfo(Data.BrowserList.NONE, debris, cleanResult.WipeResults, Settings.numOfWipes));
			} else {
				cleanResult = fileDebris.clean();
			}

			onDeleteComplete(new DeleteInfo(Data.BrowserList.NONE, debris, cleanResult.DeleteResults));
			
			// Only the command line path raises clean end here; the interactive path leaves that
			// to clean().
			if (command_line) {
				onCleanEnd(this, null);
			}
		}
		
		/// <summary>
		/// Method rebuilds the file debris list with the list stored in the registry.
		/// </summary>
		public void refreshFiles() {
			fileDebris = new CYDebris.FileDebris(Settings.fileDebris);
			fileDebris.AdvanceBlock += new EventHandler(onAdvanceBlock);
		}
		
		/// <summary>
		/// Method skips the current wipe and continues on with any others that were
		/// queued up for operation.
		/// </summary>
		public void skipWipe() {
			// Skip is routed to whichever component clean() last marked as in progress.
			switch (browser_in_progress) {
				case Data.BrowserList.IE:
					browsers[0].skipWipe(); break;
				case Data.BrowserList.NETSCAPE:
					browsers[1].skipWipe(); break;
				case Data.BrowserList.NONE:
					fileDebris.skipWipe(); break;
			}
		}
		
		/// <summary>
		/// Method cleanly exits local and external objects
		/// as well as preparing to write application settings.
		/// </summary>
		public void Dispose() {
			// Cookie lists and the debris list are written back only in interactive mode, since
			// the command line constructor never creates them.
			if (command_line == false) {
                // The lists are compressed before both files are overwritten with the accept and
                // reject sets.
                cookieManager.compress();
                alwaysFile.overwrite(cookieManager.getAccepts());
				neverFile.overwrite(cookieManager.getRejects());
				
				settings.fileDebris = fileDebris.ListAsString;
			}

            Application.Exit();
		}
		#endregion

		#region private

		#region Legal Crap
        private bool verifyAuthenticity(string filename) {
            // The file name is joined with the public key token to form an assembly name; a load
            // failure of any kind counts as not authentic.
            StringBuilder keyPair = new StringBuilder(filename, 300);
            keyPair.Append(", PublicKeyToken=");
            keyPair.Append(Data.Constants.PUBLIC_KEY);

            try {
                Assembly.Load(keyPair.ToString());
            } catch {
                return false;
            }

            return true;
        }
		#endregion
		#region clean
        /// <summary>
        /// Method calls the browser's clean method and assigns the events for wipe/delete
        /// before doing so. These events are passed onto the public methods.
        /// </summary>
        private void browserClean(Data.DebrisList debris, Data.BrowserList browser) {
            CleanResults cleanResult;

            // The same pass count check as file debris decides between wipe-then-delete and delete
            // only.
            if (Settings.disableSecureClean == false && Settings.numOfWipes > 0) {
                // Only the cookie phase receives the filter manager, so kept cookies survive;
                // other phases pass null.
                if (debris == Data.DebrisList.COOKIES) {
                    // 100 matches the browser block size used for progress advances.
                    cleanResult = browsers[browser.GetHashCode()].clean(debris, CookieManager, Settings.numOfWipes, Data.Constants.BLOCK_SIZE);
                } else {
                    cleanResult = browsers[browser.GetHashCode()].clean(debris, null, Settings.numOfWipes, Data.Constants.BLOCK_SIZE);
                }
                onWipeComplete(new WipeInfo(browser, debris, cleanResult.WipeResults, Settings.numOfWipes));
            } else {
                if (debris == Data.DebrisList.COOKIES) {
                    cleanResult = browsers[browser.GetHashCode()].clean(debris, CookieManager);
                } else {
                    cleanResult = browsers[browser.GetHashCode()].clean(debris, null);
                }
            }

            onDeleteComplete(new DeleteInfo(browser, debris, cleanResult.DeleteResults));
        }

        /// <summary>
        /// Method sets up various settings before cleaning the "Index.dat" files.
        /// </summary>
        /// <returns>Whether or not to continue cleaning.</returns>
        private bool initalizeIndexDatClean() {
            bool cont = true;

            // Script.exe not found
            if (File.Exists(Application.StartupPath + Data.Constants.SCRIPT_FILENAME) == false) {
                StringBuilder reasoning = new StringBuilder(1024);
                reasoning.Append("CYSCRIPT.EXE -- a CyberClean file -- is missing from CyberClean's directory/folder.  ");
                reasoning.Append("CyberClean requires this file in order to properly clear out Internet Explorer's INDEX.DAT files.  ");
                reasoning.Append("Please locate CYSCRIPT.EXE and place it back in the CyberClean directory/folder or re-install CyberClean.");

                // prompt user to continue
                Display.Forms.frmYesNoBox formBox = new Display.Forms.frmYesNoBox(Title, null,
                    "Missing Program File", reasoning.ToString(), "Do you to continue with the clean?",
                    false, "Disable INDEX.DAT file cleans");

                Display.Forms.YesNoBoxResults result = formBox.getResponse();

                // Option to turn-off Index.Dat clean
                if (result.FirstBoxChecked)
                    Settings.cleanIndexDat = false;

                // No, abort clean
                if (result.Result == DialogResult.No) {
                    // The clean end event is raised here; clean() then stops without raising it
                    // again.
                    onCleanEnd(null, null);
                    cont = false;
                }
            }
            // script.exe found
            else {
                // Settings path to script.exe
                Settings.setScriptKey = Application.StartupPath;
                // Opening this key for writing under the local machine hive needs administrative
                // rights.
                RegistryKey RunOnce = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", true);
                RunOnce.SetValue("CYScript", Application.StartupPath + Data.Constants.SCRIPT_FILENAME);
                RunOnce.Close();
            }
            return cont;
        }

        /// <summary>
        /// Method cleans all specified files belonging to the Mozilla based browsers.
        /// </summary>
        private void cleanNetscape() {
            browser_in_progress = Data.BrowserList.NETSCAPE;
            if (settings.clearAddresses && getAddressCount(Data.BrowserList.NETSCAPE) > 0) {
                onNewPhase(new CleanInfo(Data.BrowserList.NETSCAPE, Data.DebrisList.ADDRESSES));
                browserClean(Data.DebrisList.ADDRESSES, Data.BrowserList.NETSCAPE);
            }
            if (settings.clearCache && getCacheCount(Data.BrowserList.NETSCAPE) > 0) {
                onNewPhase(new CleanInfo(Data.BrowserList.NETSCAPE, Data.DebrisList.CACHE));
                browserClean(Data.DebrisList.CACHE, Data.BrowserList.NETSCAPE);
            }
            // Cookies are cleaned only when some are not excluded; for example 12 found with 12
            // kept skips the phase entirely.
            if (settings.clearCookies && getCookieCount(Data.BrowserList.NETSCAPE) > getCookieExcludesCount(Data.BrowserList.NETSCAPE)) {
                onNewPhase(new CleanInfo(Data.BrowserList.NETSCAPE, Data.DebrisList.COOKIES));
                browserClean(Data.DebrisList.COOKIES, Data.BrowserList.NETSCAPE);
            }
            if (settings.clearHistory && getHistoryCount(Data.BrowserList.NETSCAPE) > 0) {
                onNewPhase(new CleanInfo(Data.BrowserList.NETSCAPE, Data.DebrisList.HISTORY));
                browserClean(Data.DebrisList.HISTORY, Data.BrowserList.NETSCAPE);
            }
        }

        /// <summary>
        /// Method cleans all specified files belonging to the Internet Explorer browsers.
        /// </summary>
        /// <returns>Whether or not to continue cleaning.</returns>
        private bool cleanIE() {
            WebBrowser.IE.InternetExplorer ie;
            
            browser_in_progress = Data.BrowserList.IE;
			
			ie = (WebBrowser.IE.InternetExplorer)browsers[0];
			ie.ClearIndexDat = settings.cleanIndexDat;
			
			// The index file phase runs before the script check below, so it is not affected by
			// the user declining to continue there.
			if (getIndexDatCount() > 0) {
				onNewPhase(new CleanInfo(Data.BrowserList.IE, Data.DebrisList.INDEX_DAT));
				browserClean(Data.DebrisList.INDEX_DAT, Data.BrowserList.IE);
			}
			
			if (settings.cleanIndexDat && settings.disableIE == false) {
				// When the user answers No, the remaining IE phases are skipped, and the caller
				// stops too, before Netscape and file debris.
				if (initalizeIndexDatClean() == false) { return false; }
            }

            if (settings.clearCache && getCacheCount(Data.BrowserList.IE) > 0) {
                onNewPhase(new CleanInfo(Data.BrowserList.IE, Data.DebrisList.CACHE));
                browserClean(Data.DebrisList.CACHE, Data.BrowserList.IE);
            }

            if (settings.clearHistory && getHistoryCount(Data.BrowserList.IE) > 0) {
                onNewPhase(new CleanInfo(Data.BrowserList.IE, Data.DebrisList.HISTORY));
                browserClean(Data.DebrisList.HISTORY, Data.BrowserList.IE);
            }

            if (settings.clearAddresses && getAddressCount(Data.BrowserList.IE) > 0) {
                onNewPhase(new CleanInfo(Data.BrowserList.IE, Data.DebrisList.ADDRESSES));
                browserClean(Data.DebrisList.ADDRESSES, Data.BrowserList.IE);
            }

            // Excluded cookies are subtracted by comparison, so a browser holding only kept
            // cookies gets no cookie phase.
            if (settings.clearCookies && getCookieCount(Data.BrowserList.IE) > getCookieExcludesCount(Data.BrowserList.IE)) {
                onNewPhase(new CleanInfo(Data.BrowserList.IE, Data.DebrisList.COOKIES));
                browserClean(Data.DebrisList.COOKIES, Data.BrowserList.IE);
            }
            return true;
        }

        /// <summary>
        /// Method initializes the clean process, into Internet Explorer, and Netscape based browsers,
        /// showing the status window.
        /// </summary>
        public void clean() {
            clean(true, false);
        }

        /// <summary>
        /// Method initializes the clean process, into Internet Explorer, and Netscape based browsers.
        /// </summary>
        public void clean(bool show_status, bool auto_clean) {
            // Start status window
            if (show_status) {
                Display.frmStatus status = new Display.frmStatus(this);
                status.Show();
            }

            onCleanStart(this, null);
            if (settings.disableIE == false) {
                if (cleanIE() == false) { return; }
            }
			
			// Netscape is cleaned only when enabled and at least one profile path is set.
			if (settings.enableNetscape && settings.netscapePaths.Length > 0) {
				cleanNetscape();
			}

            // The fast count decides whether file debris has anything to clean.
            if (settings.clearMyDebris && getFileDebrisCount(false) > 0) {
                // Marking NONE routes a skip request to the file debris.
                browser_in_progress = Data.BrowserList.NONE;
                onNewPhase(new CleanInfo(Data.BrowserList.NONE, Data.DebrisList.MY_DEBRIS));
                cleanFiles(false);
                // The debris list is rebuilt from the registry after cleaning so removed entries
                // are no longer counted.
                refreshFiles();
            }
            onCleanEnd(this, null);
        }
        #endregion
        #endregion

    }
}
