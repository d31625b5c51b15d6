using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Data;
using Microsoft.Win32;
using Xunit;

namespace Cleaner.Tests {
	public class InternetExplorerTests {
		private static readonly string cacheFile = Environment.GetEnvironmentVariable("WININET_CACHE_FILE")
			?? Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".wininet_cache");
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
			foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
				if (f is Display.frmStatus) f.Close();
		}

		[Fact]
		public void countsAndCleanRemoveAddressesAndHistoryWhileMissingStoresReadZero() {
			string page = setUp();
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			string deleted = "";
			cleaner.DeleteComplete += (s, d) => deleted += d.Debris + " " + d.Results.DeletedFiles.Length + "|";

			Assert.Equal(new int[] { 2, 3, 0, 0, 0 }, new int[] { cleaner.getAddressCount(BrowserList.IE), cleaner.getHistoryCount(BrowserList.IE),
				cleaner.getCacheCount(BrowserList.IE), cleaner.getCookieCount(BrowserList.IE), cleaner.getIndexDatCount() });
			cleaner.clean(false, false);

			Assert.Equal("HISTORY 3|ADDRESSES 2|", deleted);
			Assert.Equal(0, cleaner.getAddressCount(BrowserList.IE) + cleaner.getHistoryCount(BrowserList.IE));
			Assert.False(File.Exists(page));
			Assert.Equal("cookie:user@one.example/\t\n", File.ReadAllText(cacheFile));

			// A store this machine lacks (the Cookies and InternetCache folders) is cleaned to nothing.
			WebBrowser.IE.InternetExplorer ie = new WebBrowser.IE.InternetExplorer(cleaner);
			Assert.Empty(ie.getCookies());
			Assert.Empty(ie.clean(DebrisList.COOKIES, cleaner.CookieManager, 3, 100).DeleteResults.DeletedFiles);
			Assert.Empty(ie.clean(DebrisList.CACHE, null).DeleteResults.DeletedFiles);
		}

		[Fact]
		public void oldIndexFilesAreCountedWhileOnAndWipedThenDeletedBehindTheMissingHelperBox() {
			setUp();
			File.WriteAllText(indexDat, "old index");
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			WebBrowser.IE.InternetExplorer ie = new WebBrowser.IE.InternetExplorer(cleaner);
			Assert.Equal(0, ie.countIndexDat());
			cleaner.Settings.cleanIndexDat = true;
			ie.ClearIndexDat = true;
			Assert.Equal(1, ie.countIndexDat());

			string wiped = null, title = null;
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
			File.Copy("/bin/sleep", exe);
			Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
			Process browser = Process.Start(exe, "60");
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			MethodInfo click = typeof(Display.frmMain).GetMethod("cleanButton_Click", BindingFlags.NonPublic | BindingFlags.Instance);
			string text = null;
			try {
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
				if (!browser.HasExited) browser.Kill();
				closeStatusWindows();
			}
		}
	}
}
