/*
 * Tests Internet Explorer cleaning against stores that setUp seeds: typed addresses under a
 * registry key, history and cookie lines in a cache text file, a local page tied to one history
 * entry, and an index file beside the program. Tests count and clean through a CleanManager, or
 * they call InternetExplorer, IECookiesWithFileWriting and IECacheDebris directly. IECacheDebris
 * is built without its constructor, and its private fields and delete method are reached through
 * reflection. Yes/no and message boxes are answered by TestSupport handlers registered before the
 * call that shows them.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Data;
using Microsoft.Win32;
using Xunit;

namespace Cleaner.Tests {
	public class InternetExplorerTests {
		private const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		/// <summary>
		/// WININET_CACHE_FILE when set, otherwise .wininet_cache in the home folder; setUp writes
		/// the history and cookie lines here.
		/// </summary>
		private static readonly string cacheFile = Environment.GetEnvironmentVariable("WININET_CACHE_FILE")
			?? Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".wininet_cache");
		/// <summary>
		/// Lies in the program's startup folder; the index-file test creates it there.
		/// </summary>
		private static readonly string indexDat = Path.Combine(Application.StartupPath, Constants.SCRIPT_CACHE_FILENAME);

		/// <summary>
		/// Fresh settings, two typed URLs and three history entries (the last with a local file),
		/// one cookie entry; returns the first history entry's local file.
		/// </summary>
		private static string setUp() {
			TestSupport.reset();
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(CYDebris.IE.IEAddressDebris.IE_ADDRESS_KEY)) {
				k.SetValue("url1", "http://one.example/");
				k.SetValue("url2", "http://two.example/");
			}
			string page = Path.Combine(TestSupport.tempDir(), "page.htm");
			File.WriteAllText(page, "page");
			// Each entry longer than the one before, so that each needs a larger buffer.
			File.WriteAllText(cacheFile, "visited:http://two.example/\t\nvisited:http://three.example/longer/\t\n"
				+ "visited:http://one.example/\t" + page + "\ncookie:user@one.example/\t\n");
			return page;
		}

		private static void closeStatusWindows() {
			// OpenForms is copied first because closing a form removes it from the collection
			// being walked.
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
				if (f is Display.frmStatus) f.Close();
		}

		[Fact]
		public void countsAndCleanRemoveAddressesAndHistoryWhileMissingStoresReadZero() {
			string page = setUp();
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			string deleted = "";
			// Each DeleteComplete adds 'debris count|', recording the order of the phases and how
			// many entries each removed.
			cleaner.DeleteComplete += (s, d) => deleted += d.Debris + " " + d.Results.DeletedFiles.Length + "|";

			// Counts come in the order address, history, cache, cookie, index: 2 registry values
			// and 3 visited lines, with nothing else found.
			Assert.Equal(new int[] { 2, 3, 0, 0, 0 }, new int[] { cleaner.getAddressCount(BrowserList.IE), cleaner.getHistoryCount(BrowserList.IE),
				cleaner.getCacheCount(BrowserList.IE), cleaner.getCookieCount(BrowserList.IE), cleaner.getIndexDatCount() });
			cleaner.clean(false, false);

			// History is cleaned before addresses; the history clean also deletes page and
			// rewrites the cache file down to its cookie line.
			Assert.Equal("HISTORY 3|ADDRESSES 2|", deleted);
			Assert.Equal(0, cleaner.getAddressCount(BrowserList.IE) + cleaner.getHistoryCount(BrowserList.IE));
			Assert.False(File.Exists(page));
			Assert.Equal("cookie:user@one.example/\t\n", File.ReadAllText(cacheFile));

			// A store this machine lacks (the Cookies and InternetCache folders) is cleaned to nothing.
			WebBrowser.IE.InternetExplorer ie = new WebBrowser.IE.InternetExplorer(cleaner);
			Assert.Empty(ie.getCookies());
			Assert.Empty(ie.clean(DebrisList.COOKIES, cleaner.CookieManager, 3, 100).DeleteResults.DeletedFiles);
			Assert.Empty(ie.clean(DebrisList.CACHE, null).DeleteResults.DeletedFiles);
			// So are the typed addresses once their key is gone.
			Registry.CurrentUser.DeleteSubKeyTree(CYDebris.IE.IEAddressDebris.IE_ADDRESS_KEY);
			Assert.Empty(ie.clean(DebrisList.ADDRESSES, null).DeleteResults.DeletedFiles);
		}

		[Fact]
		public void cookieFilesDeleteOnlyTheCookiesTheyHoldAndTheirObserverCountsFiles() {
			TestSupport.reset();
			string dir = TestSupport.tempDir();
			// One file holding two cookies, a and b, each a nine-line record ended by '*'.
			File.WriteAllText(Path.Combine(dir, "user@one.txt"), "a\n1\none.example/\n0\n0\n0\n0\n0\n*\nb\n2\none.example/\n0\n0\n0\n0\n0\n*\n");
			WebBrowser.IE.IECookiesWithFileWriting files = new WebBrowser.IE.IECookiesWithFileWriting(dir, false);
			ClassifiedCookie[] held = files.getCookies();
			TLSCookie absent = new TLSCookie("two.example", "/", "c", "3", false);
			Assert.False(files.delete(absent));
			// A cookie no file holds does not stop the others in the batch.
			Assert.Equal(new bool[] { false, true }, files.delete(new TLSCookie[] { absent, held[0] }));
			// After a is deleted, the file's only cookie is b.
			Assert.Equal(new ClassifiedCookie[] { held[1] }, files.getCookies());

			// A null pattern takes every file; a missing folder is described with no files.
			Assert.Empty(new WindowsOS.FileObserver.DirectoryObserver(dir, null).update().getNew());
			Assert.EndsWith("Number of files: 0", new WindowsOS.FileObserver.DirectoryObserver(Path.Combine(dir, "gone")).ToString());
		}

		[Fact]
		public void cacheDeleteKeepsExcludedFilesAndTheFoldersHoldingThem() {
			string root = TestSupport.tempDir(), folder = Path.Combine(root, "folder"), emptied = Path.Combine(root, "emptied");
			Directory.CreateDirectory(folder);
			Directory.CreateDirectory(emptied);
			string[] kept = { Path.Combine(root, "index.dat"), Path.Combine(folder, "desktop.ini"), Path.Combine(folder, "unwiped.gif") };
			string[] pages = { Path.Combine(folder, "page.htm"), Path.Combine(emptied, "other.htm") };
			foreach (string file in new string[] { kept[0], kept[1], kept[2], pages[0], pages[1] })
				File.WriteAllText(file, "cached");
			// The cache as getCacheFiles lists it (index.dat and desktop.ini left out); this
			// machine has no InternetCache folder for the constructor to read.
			Type type = typeof(CYDebris.IE.IECacheDebris), entry = type.Assembly.GetType("CYDebris.IE.IECacheType");
			// The constructor is skipped, and Cache and Directories are filled directly with three
			// entries and three folders.
			object cache = FormatterServices.GetUninitializedObject(type);
			type.GetField("Cache", ANY).SetValue(cache, new ArrayList { Activator.CreateInstance(entry, pages[0], null),
				Activator.CreateInstance(entry, kept[2], null), Activator.CreateInstance(entry, pages[1], null) });
			type.GetField("Directories", ANY).SetValue(cache, new StringCollection { folder, emptied, root });
			// A file the wipe could not reach comes in as excluded.
			CYCore.DeleteResults results = (CYCore.DeleteResults)type.GetMethod("delete", ANY, null, new Type[] { typeof(int), typeof(int), typeof(string[]) }, null)
				.Invoke(cache, new object[] { 0, 3, new string[] { kept[2] } });

			// Both pages go, and emptied, left with nothing, is removed; folder stays with
			// desktop.ini and unwiped.gif, and root stays with index.dat.
			Assert.Equal(pages, results.DeletedFiles);
			Assert.Equal(new string[] { kept[2] }, results.ExcludedFiles);
			Assert.True(File.Exists(kept[0]) && File.Exists(kept[1]) && File.Exists(kept[2]));
			Assert.False(File.Exists(pages[0]) || Directory.Exists(emptied));
		}

		[Fact]
		public void oldIndexFilesAreCountedWhileOnAndWipedThenDeletedBehindTheMissingHelperBox() {
			setUp();
			File.WriteAllText(indexDat, "old index");
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			WebBrowser.IE.InternetExplorer ie = new WebBrowser.IE.InternetExplorer(cleaner);
			// The index file exists, yet countIndexDat reads 0 until both cleanIndexDat and
			// ClearIndexDat are on.
			Assert.Equal(0, ie.countIndexDat());
			cleaner.Settings.cleanIndexDat = true;
			ie.ClearIndexDat = true;
			Assert.Equal(1, ie.countIndexDat());

			string wiped = null, title = null;
			// Records the files the INDEX_DAT wipe completed, joined by commas.
			cleaner.WipeComplete += (s, w) => { if (w.Debris == DebrisList.INDEX_DAT) wiped = string.Join(",", w.Results.Completed); };
			// No: the index files are cleaned, the other IE phases are not; the setting stays.
			TestSupport.whenShown<Display.Forms.frmYesNoBox>(f => {
				title = TestSupport.control<Label>(f, "labelTitle").Text;
				TestSupport.control<Button>(f, "buttonNo").PerformClick();
			});
			cleaner.clean(false, false);
			Assert.Equal("Missing Program File", title);
			Assert.Equal(indexDat, wiped);
			Assert.False(File.Exists(indexDat));
			Assert.Equal(3, cleaner.getHistoryCount(BrowserList.IE));
			Assert.True(cleaner.Settings.cleanIndexDat);

			// Yes with the check box: INDEX.DAT cleans are turned off and the clean goes on.
			TestSupport.whenShown<Display.Forms.frmYesNoBox>(f => {
				TestSupport.control<CheckBox>(f, "checkBoxFirst").Checked = true;
				TestSupport.control<Button>(f, "buttonYes").PerformClick();
			});
			cleaner.clean(false, false);
			Assert.False(cleaner.Settings.cleanIndexDat);
			Assert.Equal(0, cleaner.getHistoryCount(BrowserList.IE));
		}

		[Fact]
		public void runningBrowserPromptCancelStopsAndYesEndsItAndCleans() {
			setUp();
			string exe = Path.Combine(TestSupport.tempDir(), "iexplore");
			// sleep is copied under the name iexplore and run for 60 s, so a process with the
			// browser's name is running during both clicks.
			File.Copy("/bin/sleep", exe);
			Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
			Process browser = Process.Start(exe, "60");
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			// The private click handler is invoked directly with a null sender, as the clean
			// button would invoke it.
			MethodInfo click = typeof(Display.frmMain).GetMethod("cleanButton_Click", BindingFlags.NonPublic | BindingFlags.Instance);
			string text = null;
			try {
				// Cancel on the warning leaves the process running and the 3 history entries in
				// place; Yes ends the process within 5 s and lets the clean empty history.
				TestSupport.answerMessageBox(DialogResult.Cancel, t => text = t);
				click.Invoke(cleaner.GUI, new object[] { null, EventArgs.Empty });
				Assert.Contains("running copy of Internet Explorer", text);
				Assert.False(browser.HasExited);
				Assert.Equal(3, cleaner.getHistoryCount(BrowserList.IE));

				TestSupport.answerMessageBox(DialogResult.Yes, null);
				click.Invoke(cleaner.GUI, new object[] { null, EventArgs.Empty });
				Assert.True(browser.WaitForExit(5000));
				Assert.Equal(0, cleaner.getHistoryCount(BrowserList.IE));
			} finally {
				// Kills the process if it is still alive and closes any status windows the cleans
				// opened.
				if (!browser.HasExited) browser.Kill();
				closeStatusWindows();
			}
		}
	}
}
