/*
 * Tests for cleaning Netscape profiles, each built on disk by makeProfile. They drive the Settings
 * dialog's detect and delete buttons and the main window's clean run, and they call the Netscape
 * cleaner directly. The direct calls check cookie parsing, exclusions, skipping wipes, and missing
 * or disabled profiles. Each test calls TestSupport.reset first, so the registry settings and
 * pending dialog answers left by earlier tests do not leak in.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Data;
using Xunit;

namespace Cleaner.Tests {
	public class NetscapeTests {
		/// <summary>
		/// Kept as a constant because the main-window test expects prefs.js to hold exactly this
		/// line once both typed-address lines are removed.
		/// </summary>
		private const string OTHER_PREF = "user_pref(\"browser.startup.homepage\", \"http://home.example/\");\r\n";

		/// <summary>
		/// A profile in folder as Netscape leaves it: prefs.js with two typed addresses among other
		/// prefs, three cache files, four cookies and a history file; returns the prefs.js path.
		/// </summary>
		private static string makeProfile(string folder, string history) {
			Directory.CreateDirectory(Path.Combine(folder, "Cache"));
			string prefs = Path.Combine(folder, "prefs.js");
			// The second address line is indented, so removing addresses has to match lines with
			// leading spaces too; the prefs.js assertion in the main-window test depends on that.
			File.WriteAllText(prefs, "user_pref(\"browser.url_history.URL_1\", \"http://typed.example/\");\r\n" + OTHER_PREF
				+ "  user_pref(\"browser.url_history.URL_2\", \"http://second.example/\");\r\n");
			for (int i = 0; i < 3; i++)
				File.WriteAllText(Path.Combine(folder, "Cache/C" + i), "cached page " + i);
			// Of these four cookies, the main-window test accepts only example.com's "id", so
			// after cleaning the file keeps the header and that one line.
			File.WriteAllText(Path.Combine(folder, "cookies.txt"), "# Netscape HTTP Cookie File\n\n"
				+ ".example.com\tTRUE\t/\tFALSE\t2000000000\tid\tabc\nads.tracker.net\tFALSE\t/\tFALSE\t2000000000\tuid\t123\n"
				+ ".shop.org\tTRUE\t/cart\tTRUE\t2000000000\tcart\tx9\nnews.site.com\tFALSE\t/\tFALSE\t1900000000\tpref\tdark\n");
			File.WriteAllText(Path.Combine(folder, history), "visited pages");
			return prefs;
		}

		[Fact]
		public void detectAddsTheProfileOnceAndDeleteRemovesIt() {
			TestSupport.reset();
			// The profile goes under the real ApplicationData Mozilla/Profiles folder because
			// Detect finds it there; the finally block removes it again.
			string profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Mozilla/Profiles/" + Path.GetRandomFileName());
			makeProfile(profile, "history.dat");
			CYCore.Settings settings = new CYCore.Settings(new Config.RegistryConfiguration());
			string messages = "";
			try {
				// Two answers are queued, one for each Detect click; earlier answers take earlier
				// boxes, so messages records both counts in order.
				TestSupport.answerMessageBox(DialogResult.OK, text => messages += text + "|");
				TestSupport.answerMessageBox(DialogResult.OK, text => messages += text + "|");
				TestSupport.whenShown<Display.frmSettings>(f => {
					TestSupport.control<CheckBox>(f, "checkBoxNetscape").Checked = true;
					TestSupport.control<Button>(f, "buttonNetscapeDetect").PerformClick();
					// The second Detect finds the same prefs.js and adds 0, which shows that
					// duplicates are not stored twice.
					TestSupport.control<Button>(f, "buttonNetscapeDetect").PerformClick();
					TestSupport.control<Button>(f, "buttonOK").PerformClick();
				});
				new Display.frmSettings(settings, Data.Constants.TITLE).ShowDialog();
				Assert.Equal("Number of new paths added: 1|Number of new paths added: 0|", messages);
				Assert.True(settings.enableNetscape);
				Assert.Single(settings.netscapePaths);
				// Backslashes are turned into '/' and the result passed through GetFullPath, so
				// the stored path compares equal to the Path.Combine form.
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
				// Row 2 reads "Enabled" here with Netscape on, where a fresh start in StartTests
				// shows "Disabled".
				status = TestSupport.control<ListView>(f, "listViewStatus").Items[2].Text;
				CYCore.CleanManager cleaner = TestSupport.control<CYCore.CleanManager>(f, "cleaner");
				// Accepting example.com's "id" is why the results show 1 cookie excluded and the
				// cookie file keeps that line.
				cleaner.CookieManager.addAccept(new CookieAddress(new HostName("example.com"), "id"));
				// The status window is read on each DeleteComplete, so phases records one
				// labelStatus text per debris type.
				cleaner.DeleteComplete += (s, d) => {
					foreach (Form open in Application.OpenForms)
						if (open is Display.frmStatus) phases += TestSupport.control<Label>(open, "labelStatus").Text + "|";
				};
				TestSupport.control<Button>(f, "cleanButton").PerformClick();
				// OpenForms is copied first because closing a form changes the collection while it
				// is being looped over.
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
			TestSupport.main();

			// The Netscape counts appear after the main counts: 3 cache files and 4 cookies from
			// makeProfile, with 0 of them excluded yet.
			Assert.Equal("Addresses (0; Netscape):|Cache (0; 3 Netscape):|Cookies (0; 0 excluded; 4 Netscape; 0 excluded):|History (0; Netscape):|", labels);
			Assert.Equal("Enabled", status);
			Assert.Equal("Cleaning Netscape's addresses...|Cleaning Netscape's cache...|Cleaning Netscape's cookies...|Cleaning Netscape's history...|", phases);
			// With numOfWipes set to 1, one file of each type is wiped first; the rest are
			// deleted. For example, 3 of the 4 cookies are deleted and the accepted one is
			// excluded.
			Assert.Equal("ADDRESSES 1 wiped successfully with 1 passes|ADDRESSES 2 deleted successfully|"
				+ "CACHE 3 wiped successfully with 1 passes|CACHE 3 deleted successfully|COOKIES 1 wiped successfully with 1 passes|"
				+ "COOKIES 3 deleted successfully|COOKIES 1 excluded from clean|HISTORY 1 wiped successfully with 1 passes|"
				+ "HISTORY 1 deleted successfully|", results);
			Assert.Equal(OTHER_PREF, File.ReadAllText(prefs));
			Assert.Equal("# Netscape HTTP Cookie File\n\n.example.com\tTRUE\t/\tFALSE\t2000000000\tid\tabc\n", File.ReadAllText(Path.Combine(folder, "cookies.txt")));
			Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(folder, "Cache")));
			Assert.False(File.Exists(Path.Combine(folder, "history.dat")));
		}
	

		/// <summary>
		/// A Netscape with the profiles given and Netscape cleans on.
		/// </summary>
		private static WebBrowser.Mozilla.Netscape newNetscape(params string[] prefs) {
			TestSupport.reset();
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			cleaner.Settings.enableNetscape = true;
			cleaner.Settings.netscapePaths = prefs;
			return new WebBrowser.Mozilla.Netscape(cleaner);
		}

		[Fact]
		public void cookieLinesAreReadFieldByFieldAndOnlyLinesOfDeletedCookiesLeave() {
			string folder = TestSupport.tempDir(), cookies = Path.Combine(folder, "cookies.txt");
			// Only two lines are read as cookies. The comment, blank and short lines are skipped,
			// and so is ".a.com", whose expiry "soon" is not a number, yet all of them stay in
			// kept.
			string kept = "# comment\r\n\r\nnot a cookie line\r\n.a.com\tTRUE\t/\tFALSE\tsoon\tx\ty\r\n.example.com\tTRUE\t/\tFALSE\t2000000000\tid\tabc\r\n";
			// This line has six fields and no value, so it is read with an empty Value, as the
			// assert on read[1] shows.
			File.WriteAllText(cookies, kept + "shop.org\tFALSE\t/cart\tTRUE\t1900000000\tcart\r\n");
			WebBrowser.Mozilla.Netscape netscape = newNetscape(Path.Combine(folder, "prefs.js"));

			ClassifiedCookie[] read = netscape.getCookies();
			Assert.Equal(2, read.Length);
			// The leading dot of ".example.com" is dropped from Domain, and "FALSE" reads as
			// Secure false.
			Assert.Equal("example.com / id abc False", read[0].Domain + " " + read[0].Path + " " + read[0].Name + " " + read[0].Value + " " + read[0].Secure);
			// An expiry of 2000000000 seconds is read as 2033-05-18 03:33:20 UTC.
			Assert.Equal(new DateTime(2033, 5, 18, 3, 33, 20, DateTimeKind.Utc), read[0].ExpDate.ToUniversalTime());
			Assert.Equal("shop.org /cart cart  True", read[1].Domain + " " + read[1].Path + " " + read[1].Name + " " + read[1].Value + " " + read[1].Secure);

			// The address of read[0] goes in the first list, and the results below report that
			// "id" cookie as excluded.
			FilterLists.FilterManager excludes = new FilterLists.FilterManager(new CookieAddress[] { read[0].Address }, null, new CookieAddress[0]);
			CYCore.DeleteResults results = netscape.clean(DebrisList.COOKIES, excludes).DeleteResults;
			Assert.Equal(new string[] { "cart" }, results.DeletedFiles);
			Assert.Equal(new string[] { "id" }, results.ExcludedFiles);
			// Only the "shop.org" line is removed; every other line, cookie or not, is written
			// back unchanged.
			Assert.Equal(kept, File.ReadAllText(cookies));

			// Nothing to delete leaves the file as it is; the last cookie gone takes the file along.
			netscape.clean(DebrisList.COOKIES, excludes, 1, 100);
			Assert.Equal(kept, File.ReadAllText(cookies));
			// A null filter excludes nothing, so the last cookie is wiped and the file is removed,
			// even though it still holds non-cookie lines.
			Assert.Equal(1, netscape.clean(DebrisList.COOKIES, null, 1, 100).WipeResults.Completed.Length);
			Assert.False(File.Exists(cookies));
		}

		[Fact]
		public void skipWipeLeavesTheRestOfThePhaseUnwipedAcrossProfiles() {
			string first = TestSupport.tempDir(), second = TestSupport.tempDir();
			// Two profiles whose history files have different names, "history.dat" and
			// "netscape.hst", are both counted, giving 6 cache files and 2 history files.
			WebBrowser.Mozilla.Netscape netscape = newNetscape(makeProfile(first, "history.dat"), makeProfile(second, "netscape.hst"));
			Assert.Equal(6, netscape.countCache());
			Assert.Equal(2, netscape.countHistory());
			int blocks = 0;
			netscape.AdvanceBlock += (sender, e) => {
				Assert.Same(netscape, sender);
				// skipWipe is called on the first AdvanceBlock, so only one wipe runs and the
				// other five cache files are just deleted.
				if (++blocks == 1) netscape.skipWipe();
			};

			CYCore.CleanResults results = netscape.clean(DebrisList.CACHE, null, 1, 1);
			Assert.Equal(1, blocks);
			Assert.Single(results.WipeResults.Completed);
			Assert.Equal(6, results.DeleteResults.DeletedFiles.Length);
			Assert.Equal(0, netscape.countCache());
			// The next clean wipes again.
			Assert.Equal(2, netscape.clean(DebrisList.HISTORY, null, 1, 1).WipeResults.Completed.Length);
		}

		[Fact]
		public void missingProfilesAndDisabledCleansCountNothing() {
			string missing = Path.Combine(TestSupport.tempDir(), "gone/prefs.js");
			// The profile folder "gone" does not exist, so every count and clean must come back
			// empty rather than fail.
			WebBrowser.Mozilla.Netscape netscape = newNetscape(missing);
			Assert.Equal(0, netscape.countAddresses() + netscape.countCache() + netscape.countCookies() + netscape.countHistory());
			Assert.Empty(netscape.getCookies());
			foreach (DebrisList debris in new DebrisList[] { DebrisList.ADDRESSES, DebrisList.CACHE, DebrisList.COOKIES, DebrisList.HISTORY })
				Assert.Empty(netscape.clean(debris, null, 3, 100).DeleteResults.DeletedFiles);

			string folder = TestSupport.tempDir();
			netscape = newNetscape(makeProfile(folder, "history.dat"));
			Assert.Equal(2, netscape.countAddresses());
			// A separate Settings over the registry configuration turns Netscape off, and the
			// existing Netscape object sees this through the stored configuration.
			new CYCore.Settings(new Config.RegistryConfiguration()).enableNetscape = false;
			Assert.Equal(0, netscape.countAddresses() + netscape.countCache() + netscape.countCookies() + netscape.countHistory());
			Assert.Empty(netscape.clean(DebrisList.CACHE, null).DeleteResults.DeletedFiles);
			// The cache files are untouched because the clean was skipped while Netscape was
			// disabled.
			Assert.Equal(3, Directory.GetFiles(Path.Combine(folder, "Cache")).Length);
		}
	}
}
