using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Data;
using Xunit;

namespace Cleaner.Tests {
	public class NetscapeTests {
		private const string OTHER_PREF = "user_pref(\"browser.startup.homepage\", \"http://home.example/\");\r\n";

		/// <summary>
		/// A profile in folder as Netscape leaves it: prefs.js with two typed addresses among other
		/// prefs, three cache files, four cookies and a history file; returns the prefs.js path.
		/// </summary>
		private static string makeProfile(string folder, string history) {
			Directory.CreateDirectory(Path.Combine(folder, "Cache"));
			string prefs = Path.Combine(folder, "prefs.js");
			File.WriteAllText(prefs, "user_pref(\"browser.url_history.URL_1\", \"http://typed.example/\");\r\n" + OTHER_PREF
				+ "  user_pref(\"browser.url_history.URL_2\", \"http://second.example/\");\r\n");
			for (int i = 0; i < 3; i++)
				File.WriteAllText(Path.Combine(folder, "Cache/C" + i), "cached page " + i);
			File.WriteAllText(Path.Combine(folder, "cookies.txt"), "# Netscape HTTP Cookie File\n\n"
				+ ".example.com\tTRUE\t/\tFALSE\t2000000000\tid\tabc\nads.tracker.net\tFALSE\t/\tFALSE\t2000000000\tuid\t123\n"
				+ ".shop.org\tTRUE\t/cart\tTRUE\t2000000000\tcart\tx9\nnews.site.com\tFALSE\t/\tFALSE\t1900000000\tpref\tdark\n");
			File.WriteAllText(Path.Combine(folder, history), "visited pages");
			return prefs;
		}

		[Fact]
		public void detectAddsTheProfileOnceAndDeleteRemovesIt() {
			TestSupport.reset();
			string profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mozilla/Profiles/" + Path.GetRandomFileName());
			makeProfile(profile, "history.dat");
			CYCore.Settings settings = new CYCore.Settings(new Config.RegistryConfiguration());
			// OK writes the start-up choice under the Run key, which every Windows has.
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
			string messages = "";
			try {
				TestSupport.answerMessageBox(DialogResult.OK, text => messages += text + "|");
				TestSupport.answerMessageBox(DialogResult.OK, text => messages += text + "|");
				TestSupport.whenShown<Display.frmSettings>(f => {
					TestSupport.control<CheckBox>(f, "checkBoxNetscape").Checked = true;
					TestSupport.control<Button>(f, "buttonNetscapeDetect").PerformClick();
					TestSupport.control<Button>(f, "buttonNetscapeDetect").PerformClick();
					TestSupport.control<Button>(f, "buttonOK").PerformClick();
				});
				new Display.frmSettings(settings, Data.Constants.TITLE).ShowDialog();
				Assert.Equal("Number of new paths added: 1|Number of new paths added: 0|", messages);
				Assert.True(settings.enableNetscape);
				Assert.Single(settings.netscapePaths);
				Assert.Equal(Path.Combine(profile, "prefs.js"), Path.GetFullPath(settings.netscapePaths[0].Replace('\\', '/')));

				TestSupport.whenShown<Display.frmSettings>(f => {
					TestSupport.control<ListBox>(f, "listBoxNetscape").SelectedIndex = 0;
					TestSupport.control<Button>(f, "buttonNetscapeDelete").PerformClick();
					TestSupport.control<Button>(f, "buttonOK").PerformClick();
				});
				new Display.frmSettings(settings, Data.Constants.TITLE).ShowDialog();
				Assert.Empty(settings.netscapePaths);
			} finally {
				Directory.Delete(profile, true);
			}
		}

		[Fact]
		public void mainWindowCountsTheProfileAndCleanNowKeepsOnlyTheCheckedCookie() {
			TestSupport.reset();
			string folder = TestSupport.tempDir();
			string prefs = makeProfile(folder, "history.dat");
			CYCore.Settings settings = new CYCore.Settings(new Config.RegistryConfiguration());
			settings.enableNetscape = true;
			settings.netscapePaths = new string[] { prefs };
			settings.disableIE = true;
			settings.numOfWipes = 1;
			string labels = "", status = null, phases = "", results = "";
			TestSupport.whenShown<Display.Forms.frmTrial>(f => f.Close());
			TestSupport.whenShown<Display.frmMain>(f => {
				foreach (string name in new string[] { "checkBoxAddresses", "checkBoxCache", "checkBoxCookies", "checkBoxHistory" })
					labels += TestSupport.control<CheckBox>(f, name).Text + "|";
				status = TestSupport.control<ListView>(f, "listViewStatus").Items[2].Text;
				CYCore.CleanManager cleaner = TestSupport.control<CYCore.CleanManager>(f, "cleaner");
				cleaner.CookieManager.addAccept(new CookieAddress(new HostName("example.com"), "id"));
				cleaner.DeleteComplete += (s, d) => {
					foreach (Form open in Application.OpenForms)
						if (open is Display.frmStatus) phases += TestSupport.control<Label>(open, "labelStatus").Text + "|";
				};
				TestSupport.control<Button>(f, "cleanButton").PerformClick();
				foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
					if (open is Display.frmStatus) {
						// Between the start and end time rows.
						ListView list = TestSupport.control<ListView>(open, "listViewStatus");
						for (int i = 1; i < list.Items.Count - 1; i++)
							results += list.Items[i].SubItems[1].Text + " " + list.Items[i].SubItems[2].Text + "|";
						open.Close();
					}
				f.Close();
			});
			typeof(CYCore.CleanManager).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });

			Assert.Equal("Addresses (0; Netscape):|Cache (0; 3 Netscape):|Cookies (0; 0 excluded; 4 Netscape; 0 excluded):|History (0; Netscape):|", labels);
			Assert.Equal("Enabled", status);
			Assert.Equal("Cleaning Netscape's |Cleaning Netscape's cache...|Cleaning Netscape's cookies...|Cleaning Netscape's history...|", phases);
			Assert.Equal("ADDRESSES 1 wiped successfully with 1 passes|ADDRESSES 2 deleted successfully|"
				+ "CACHE 3 wiped successfully with 1 passes|CACHE 3 deleted successfully|COOKIES 1 wiped successfully with 1 passes|"
				+ "COOKIES 3 deleted successfully|COOKIES 1 excluded from clean|HISTORY 1 wiped successfully with 1 passes|"
				+ "HISTORY 1 deleted successfully|", results);
			Assert.Equal(OTHER_PREF, File.ReadAllText(prefs));
			Assert.Equal("# Netscape HTTP Cookie File\n\n.example.com\tTRUE\t/\tFALSE\t2000000000\tid\tabc\n", File.ReadAllText(Path.Combine(folder, "cookies.txt")));
			Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(folder, "Cache")));
			Assert.False(File.Exists(Path.Combine(folder, "history.dat")));
		}
	}
}
