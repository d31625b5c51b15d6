/*
 * Xunit tests that drive the cookie features end to end. A helper builds a cleaner whose settings
 * point at one temporary Netscape profile holding a cookies.txt. Each form test registers
 * callbacks with TestSupport.whenShown before the call that shows the form; the callbacks read
 * list view columns, click headers through reflection and press buttons. The tests then check both
 * what the forms showed and what was written back to disk or to the filter lists. The remaining
 * tests call FilterManager, TLSCookie, ClassifiedCookie and Classification directly.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Data;
using FilterLists;
using Xunit;

namespace Cleaner.Tests {
	public class CookieTests {
		/// <summary>
		/// Seconds from 1970 to one year after now, the expiry field of a cookies.txt line; it is
		/// computed from UtcNow so the cookies are unexpired whenever the tests run.
		/// </summary>
		private static readonly long YEAR = (long)(DateTime.UtcNow.AddYears(1) - new DateTime(1970, 1, 1)).TotalSeconds;

		/// <summary>
		/// A cleaner whose settings hold one Netscape profile with a cookie per "domain name".
		/// </summary>
		private static CYCore.CleanManager cleanerWithCookies(out string cookieFile, params string[] cookies) {
			TestSupport.reset();
			string dir = TestSupport.tempDir();
			// An empty prefs.js is enough here, since the Netscape cleaner uses only its path and
			// looks for cookies.txt in the same folder.
			File.WriteAllText(Path.Combine(dir, "prefs.js"), "");
			cookieFile = Path.Combine(dir, "cookies.txt");
			foreach (string c in cookies) {
				// Each argument is "domain name" split at its one space, so ".ads.example.com
				// adid" gives the domain .ads.example.com and the name adid.
				string[] dn = c.Split(' ');
				// Tab-separated Netscape fields: domain, subdomain flag, path, secure flag,
				// expiry, name and value; every cookie gets the same value.
				File.AppendAllText(cookieFile, dn[0] + "\tTRUE\t/\tFALSE\t" + YEAR + "\t" + dn[1] + "\t12345678901\n");
			}
			CYCore.Settings settings = new CYCore.Settings(new Config.RegistryConfiguration());
			settings.enableNetscape = true;
			settings.netscapePaths = new string[] { Path.Combine(dir, "prefs.js") };
			return TestSupport.newCleaner();
		}

		private static ListView view(Form f) { return TestSupport.control<ListView>(f, "theView"); }

		private static string column(Form f, int index) {
			string s = "";
			// Joins the subitem at index of each row with spaces, appending "!" to checked rows;
			// for example, "sid!" is a checked row.
			foreach (ListViewItem item in view(f).Items) s += item.SubItems[index].Text + (item.Checked ? "!" : "") + " ";
			return s.Trim();
		}

		private static void clickColumn(Form f, int index) {
			// OnColumnClick is protected, so it is invoked by reflection to raise ColumnClick just
			// as a header click would.
			typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(view(f), new object[] { new ColumnClickEventArgs(index) });
		}

		private static CookieAddress ca(string s) { return CookieAddress.parse(s); }

		[Fact]
		public void exclusionsDialogClassifiesSortsAndACheckedCookieSurvivesTheClean() {
			string file;
			CYCore.CleanManager cleaner = cleanerWithCookies(out file, ".ads.example.com adid", "www.example.com sid", "shop.test cart");
			string classes = null, byName = null, byNameReversed = null, byDomain = null, label = null;
			TestSupport.whenShown<Display.frmExclusions>(f => {
				classes = column(f, 3);
				view(f).Items[2].Checked = true;
				clickColumn(f, 2);
				byName = column(f, 2);
				// A second click on the same column reverses the order, as byNameReversed shows.
				clickColumn(f, 2);
				byNameReversed = column(f, 2);
				clickColumn(f, 0);
				byDomain = column(f, 0);
				label = TestSupport.control<Label>(f, "labelTotalExcludes").Text;
				f.Close();
			});
			new Display.frmExclusions(cleaner).ShowDialog();
			// The clean runs after the dialog has closed, so the checked cookie is kept and the
			// others are deleted.
			cleaner.clean(false, false);

			Assert.Equal("AD++++ ECOMMERCE+++ UNKNOWN", classes);
			Assert.Equal("adid cart sid!", byName);
			Assert.Equal("sid! cart adid", byNameReversed);
			Assert.Equal("ads.example.com shop.test www.example.com!", byDomain);
			Assert.Equal("Total Exclusions: 1", label);
			Assert.Equal(new string[] { "www.example.com\tTRUE\t/\tFALSE\t" + YEAR + "\tsid\t12345678901" }, File.ReadAllLines(file));
		}

		/// <summary>
		/// Fills the add dialog that the button opens with host and name, then presses the answers.
		/// </summary>
		private static void addOrEdit(Form list, string button, string host, string name, params string[] answers) {
			TestSupport.whenShown<Display.frmAddToFilterList>(d => {
				TestSupport.control<TextBox>(d, "textBoxHost").Text = host;
				TestSupport.control<TextBox>(d, "textBoxName").Text = name;
				foreach (string answer in answers) TestSupport.control<Button>(d, answer).PerformClick();
			});
			TestSupport.control<Button>(list, button).PerformClick();
		}

		private static void select(Form list, string entry) {
			ListBox box = TestSupport.control<ListBox>(list, "listBox");
			box.ClearSelected();
			box.SelectedIndex = box.FindStringExact(entry);
		}

		[Fact]
		public void advancedListsAddEditAndDeleteDecideWhatIsKeptAndPersist() {
			string file, refused = null, afterEdit = null, afterDelete = null;
			CYCore.CleanManager cleaner = cleanerWithCookies(out file, "ads.example.com adid", "www.example.com sid", "other.test a", "more.test b");
			TestSupport.whenShown<Display.frmListBox>(f => {
				TestSupport.answerMessageBox(DialogResult.OK, text => refused = text);
				// The blank host is refused: the message box's OK is answered by answerMessageBox,
				// and Cancel then closes the add dialog.
				addOrEdit(f, "buttonAdd", " ", "id", "buttonOK", "buttonCancel");
				addOrEdit(f, "buttonAdd", "*.example.com", "", "buttonOK");
				addOrEdit(f, "buttonAdd", "other.test", "", "buttonOK");
				// Cancel adds nothing, so ignored.test never reaches a list.
				addOrEdit(f, "buttonAdd", "ignored.test", "", "buttonCancel");
				select(f, "other.test");
				// The edit replaces the selected other.test with more.test, which is why
				// other.test is unchecked in afterEdit.
				addOrEdit(f, "buttonEdit", "more.test", "", "buttonOK");
				// Choosing Never switches the list shown, so the next add goes to the reject list.
				TestSupport.control<RadioButton>(f, "radioButtonNever").Checked = true;
				addOrEdit(f, "buttonAdd", "ads.example.com", "", "buttonOK");
				f.Close();
			});
			TestSupport.whenShown<Display.frmListBox>(f => {
				TestSupport.control<RadioButton>(f, "radioButtonNever").Checked = true;
				select(f, "ads.example.com");
				// Deleting ads.example.com from the Never list leaves it to *.example.com, so it
				// turns checked in afterDelete.
				TestSupport.control<Button>(f, "buttonDelete").PerformClick();
				f.Close();
			});
			TestSupport.whenShown<Display.frmExclusions>(f => {
				// Each press opens the list dialog, answered in turn by the two callbacks
				// registered above.
				TestSupport.control<Button>(f, "buttonAdvanced").PerformClick();
				afterEdit = column(f, 0);
				TestSupport.control<Button>(f, "buttonAdvanced").PerformClick();
				afterDelete = column(f, 0) + " " + TestSupport.control<Label>(f, "labelTotalExcludes").Text;
				f.Close();
			});
			new Display.frmExclusions(cleaner).ShowDialog();
			cleaner.Dispose();
			// A fresh cleaner reads back the lists the first one saved when it was disposed.
			FilterManager saved = TestSupport.newCleaner().CookieManager;

			Assert.Equal("Please enter a domain.", refused);
			Assert.Equal("ads.example.com more.test! other.test www.example.com!", afterEdit);
			Assert.Equal("ads.example.com! more.test! other.test www.example.com! Total Exclusions: 3", afterDelete);
			Assert.Equal(new CookieAddress[] { ca("*.example.com"), ca("more.test") }, saved.getAccepts());
			Assert.Empty(saved.getRejects());
		}

		[Fact]
		public void theMostSpecificEntryDecidesAndAnAddressSitsOnOneList() {
			FilterManager m = new FilterManager(new CookieAddress[] { ca("*.example.com"), ca("ads.example.com:keep") }, null,
				new CookieAddress[] { ca("ads.example.com"), ca("*.example.com:track*"), ca("www.example.*") });

			Assert.Equal(CookieAction.ACCEPT, m.characterize(ca("example.com:id")));
			// The rejecting ads.example.com is more specific than the accepting *.example.com, so
			// REJECT wins.
			Assert.Equal(CookieAction.REJECT, m.characterize(ca("ads.example.com:id")));
			Assert.Equal(CookieAction.ACCEPT, m.characterize(ca("ads.example.com:keep")));
			// *.example.com:track* matches tracker despite the differing letter case.
			Assert.Equal(CookieAction.REJECT, m.characterize(ca("WWW.Example.com:tracker")));
			Assert.Equal(CookieAction.REJECT, m.characterize(ca("www.example.com:id")));
			Assert.Equal(CookieAction.UNKNOWN, m.characterize(ca("example.org:id")));
			// Adding ads.example.com as an accept takes it off the reject list and appends it to
			// the accepts, as the expected order below shows.
			m.addAccept(ca("ads.example.com"));
			m.removeReject(ca("*.example.com:track*"));
			m.remove(ca("www.example.*"));
			Assert.Equal(new CookieAddress[] { ca("*.example.com"), ca("ads.example.com:keep"), ca("ads.example.com") }, m.getAccepts());
			Assert.Empty(m.getRejects());
		}

		[Fact]
		public void compressDropsOnlyEntriesThatABroaderOneDecidesAlike() {
			FilterManager m = new FilterManager(new CookieAddress[] { ca("*.example.com"), ca("www.example.com:id"), ca("ads.example.com:keep") },
				null, new CookieAddress[] { ca("ads.example.com") });
			m.compress();
			Assert.Equal(new CookieAddress[] { ca("*.example.com"), ca("ads.example.com:keep") }, m.getAccepts());
			Assert.Equal(CookieAction.ACCEPT, m.characterize(ca("ads.example.com:keep")));

			// Wildcard entries that match each other's text both stay.
			foreach (string narrower in new string[] { "?.example.com", "+.example.com" }) {
				m = new FilterManager(new CookieAddress[] { ca("*.example.com"), ca(narrower) }, null, null);
				m.compress();
				Assert.Equal(new CookieAddress[] { ca("*.example.com"), ca(narrower) }, m.getAccepts());
				Assert.Equal(CookieAction.ACCEPT, m.characterize(ca("www.example.com")));
				Assert.Equal(CookieAction.ACCEPT, m.characterize(ca("example.com")));
			}
		}

		[Fact]
		public void parseCookieReadsWhatACookieWrites() {
			DateTime expires = new DateTime(2031, 5, 6, 7, 8, 9, DateTimeKind.Local);
			TLSCookie cookie = new TLSCookie("example.com", "/a", "id", "12", DateTime.Now, expires, true);
			TLSCookie read = TLSCookie.parseCookie(cookie.ToString(), "other.com");
			// A part without "=" is kept as it is, the unreadable expires is dropped, and the
			// domain comes from the second argument.
			TLSCookie nameless = TLSCookie.parseCookie("abc; expires=someday; path=/", "other.com");

			Assert.Equal(cookie.ToString(), read.ToString());
			// The expiry reads back equal to the local time that was written.
			Assert.Equal(expires, read.ExpDate);
			Assert.Equal("abc; path=/; domain=other.com", nameless.ToString());
		}

		[Fact]
		public void ratingsWeighDomainNameLifetimeValueAndSecureFlag() {
			DateTime now = DateTime.Now;
			Func<string, string, string, int, bool, string> rate = (domain, name, value, days, secure) =>
				new ClassifiedCookie(domain, "/", name, value, now, now.AddDays(days), secure).getClassification().ToString();

			Assert.Equal("AD++++", rate("ads.example.com", "id", "a1b2c3d4e5f6", 365, false));
			// The same domain rates fewer "+" when the lifetime is shorter and the value is short
			// and plain.
			Assert.Equal("AD++", rate("ads.example.com", "id", "no", 30, false));
			Assert.Equal("SITETRACKING+++", rate("www.example.com", "__utma", "123456.789012", 730, false));
			Assert.Equal("ECOMMERCE+++", rate("www.example.com", "cart", "3 items", 1, true));
			// lang stays UNKNOWN even with the lifetime and value that rated the first ad cookie
			// AD++++.
			Assert.Equal("UNKNOWN", rate("www.example.com", "lang", "a1b2c3d4e5f6", 365, true));
		}

		[Fact]
		public void aClassificationReadsBackFromItsText() {
			foreach (Classification c in new Classification[] { new Classification(CookieType.AD, RatingLevel.CERTAIN),
					new Classification(CookieType.UNKNOWN, RatingLevel.UNKNOWN) }) {
				// Each classification is sent through ToString and parse, and its type and rating
				// must both come back unchanged.
				Classification read = Classification.parse(c.ToString());
				Assert.Equal(c.getType(), read.getType());
				Assert.Equal(c.getRating(), read.getRating());
			}
		}
	}
}
