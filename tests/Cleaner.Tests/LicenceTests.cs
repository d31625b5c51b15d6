/*
 * Tests the trial and licence flow: refused licence entries from the trial notice and from a
 * standalone form, the About box's trial day, help and purchase links handed to outside programs,
 * and the expired notice that stays open through a countdown. enterLicence fills the form,
 * registers a message-box answer that captures its text, presses OK and closes the form. Where a
 * test builds a CleanManager with new, its frmTrial handler is registered first, since building it
 * shows the trial notice.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Cleaner.Tests {
	public class LicenceTests {
		/// <summary>
		/// Fills the licence entry, presses OK and hands the message box's text to seen, then closes.
		/// </summary>
		private static void enterLicence(Display.Forms.frmLicenseData form, string name, string order, string licence, Action<string> seen) {
			TestSupport.control<TextBox>(form, "textBoxName").Text = name;
			TestSupport.control<TextBox>(form, "textBoxOrderNumber").Text = order;
			TestSupport.control<TextBox>(form, "textBoxLicenseNumber").Text = licence;
			// Registered before OK, so the message that OK shows is answered with OK and its text
			// is passed to seen.
			TestSupport.answerMessageBox(DialogResult.OK, seen);
			TestSupport.control<Button>(form, "buttonOK").PerformClick();
			form.Close();
		}

		[Fact]
		public void refusedLicenceFromTheTrialNoticeLeavesATrial() {
			TestSupport.reset();
			string[] messages = new string[2];
			bool noticeOpen = false;
			TestSupport.whenShown<Display.Forms.frmTrial>(f => {
				// Pressed twice, opening frmLicenseData twice; the two handlers below answer them
				// in turn, and Visible shows that the notice stayed open.
				TestSupport.control<Button>(f, "buttonLicenseData").PerformClick();
				TestSupport.control<Button>(f, "buttonLicenseData").PerformClick();
				noticeOpen = f.Visible;
				f.Close();
			});
			TestSupport.whenShown<Display.Forms.frmLicenseData>(f => enterLicence(f, "Jane Example", "123456", "987654", s => messages[0] = s));
			TestSupport.whenShown<Display.Forms.frmLicenseData>(f => enterLicence(f, "Jane Example", "123456", "0", s => messages[1] = s));
			// Building the cleaner shows the trial notice, which runs the handlers above before
			// the asserts.
			CYCore.CleanManager cleaner = new CYCore.CleanManager();

			Assert.Contains("not valid", messages[0]);
			Assert.Contains("not valid", messages[1]);
			Assert.True(noticeOpen);
			Assert.False(cleaner.Licensed);
			Assert.Equal(Data.Constants.TRIAL_TITLE, cleaner.GUI.Text);
			Assert.NotEqual("Jane Example", cleaner.Settings.userName);
			cleaner.GUI.Dispose();

			// A stored name and order number without a licence number start a trial too.
			cleaner.Settings.userName = "Jane Example";
			cleaner.Settings.orderNumber = 123456;
			cleaner = TestSupport.newCleaner();
			Assert.False(cleaner.Licensed);
			Assert.Equal(Data.Constants.TRIAL_TITLE, cleaner.GUI.Text);
			cleaner.GUI.Dispose();
		}

		[Fact]
		public void emptyOrderNumberIsRefusedWithAMessage() {
			TestSupport.reset();
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			string message = null;
			TestSupport.whenShown<Display.Forms.frmLicenseData>(f => enterLicence(f, "Jane Example", "", "987654", s => message = s));
			// Shown modally; the handler above fills it with an empty order number.
			using (Display.Forms.frmLicenseData form = new Display.Forms.frmLicenseData(cleaner.UserManager))
				form.ShowDialog();

			Assert.Contains("Please enter your name, your order number and your license number", message);
			Assert.False(cleaner.Licensed);
			cleaner.GUI.Dispose();
		}

		[Fact]
		public void aboutFromTheHelpMenuShowsTheTrialDay() {
			TestSupport.reset();
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			string title = null, state = null;
			TestSupport.whenShown<Display.Forms.frmAbout>(f => {
				title = TestSupport.control<Label>(f, "labelTitle").Text;
				state = TestSupport.control<Label>(f, "labelUser").Text;
				f.Close();
			});
			// The fifth help-menu item opens About.
			TestSupport.control<ContextMenu>(cleaner.GUI, "contextMenuHelp").MenuItems[4].PerformClick();

			Assert.Equal(Data.Constants.TITLE, title);
			Assert.Equal("Trial version: day 1 of the 30-day trial period.", state);
			cleaner.GUI.Dispose();
		}

		[Fact]
		public void helpMenuAndBuyNowHandTheHelpFileToTheViewerAndSupportToTheBrowser() {
			TestSupport.reset();
			string dir = TestSupport.tempDir(), log = Path.Combine(dir, "log");
			foreach (string name in new string[] { "viewer", "xdg-open" }) {
				// Each script appends its own name and its arguments to log, so the calls can be
				// read back.
				File.WriteAllText(Path.Combine(dir, name), "#!/bin/sh\necho \"$(basename $0) $@\" >> " + log + "\n");
				Process.Start("chmod", "+x " + Path.Combine(dir, name)).WaitForExit();
			}
			string path = Environment.GetEnvironmentVariable("PATH"), viewer = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
			// MONO_HELP_VIEWER names the viewer script, and dir goes first on PATH so that its
			// xdg-open is found; both variables are restored in finally.
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", Path.Combine(dir, "viewer"));
			Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
			CYCore.CleanManager cleaner = null;
			try {
				TestSupport.whenShown<Display.Forms.frmTrial>(f => {
					TestSupport.control<Button>(f, "buttonBuyNow").PerformClick();
					f.Close();
				});
				cleaner = new CYCore.CleanManager();
				Menu.MenuItemCollection items = TestSupport.control<ContextMenu>(cleaner.GUI, "contextMenuHelp").MenuItems;
				items[0].PerformClick();
				items[1].PerformClick();
				items[2].PerformClick();
				// The scripts run as separate processes, so the test polls for up to 5 s (50 × 100
				// ms) until the four expected lines are logged.
				for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < 4); i++)
					Thread.Sleep(100);
			} finally {
				Environment.SetEnvironmentVariable("PATH", path);
				Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
				if (cleaner != null) cleaner.GUI.Dispose();
			}

			string[] lines = File.ReadAllLines(log);
			// Sorted ordinally, the three viewer lines come before xdg-open; two open the help
			// file and one opens its how_to_buy page.
			Array.Sort(lines, StringComparer.Ordinal);
			string file = Path.Combine(Application.StartupPath, "cybrhelp.chm");
			Assert.True(File.Exists(file));
			Assert.Equal(new string[] { "viewer " + file, "viewer " + file, "viewer " + file + "::/how_to_buy.htm" }, new ArraySegment<string>(lines, 0, 3));
			Assert.StartsWith("xdg-open http://", lines[3]);
		}

		[Fact]
		public void expiredTrialHoldsTheNoticeOpenUntilTheCountdownEnds() {
			TestSupport.reset();
			// 31 days back, one day past the 30-day trial.
			DateTime start = DateTime.Now.AddDays(-31);
			CYCore.Settings settings = new CYCore.Settings(new Config.RegistryConfiguration());
			settings.startDateMonth = start.Month + 174;
			settings.startDateDay = start.Day + 174;
			settings.startDateYear = start.Year + 174;
			string title = null, texts = "";
			bool closedEarly = true;
			TestSupport.whenShown<Display.Forms.frmTrial>(f => {
				title = TestSupport.control<Label>(f, "labelTitle").Text;
				Button close = TestSupport.control<Button>(f, "buttonCloseWindow");
				close.TextChanged += delegate { texts += close.Text + "|"; };
				// Logs each text of the close button and closes the notice once the button is
				// enabled.
				close.EnabledChanged += delegate { if (close.Enabled) f.Close(); };
				// Closing at once is refused: the notice is still visible afterwards, so
				// closedEarly ends false.
				f.Close();
				closedEarly = !f.Visible;
			});
			CYCore.CleanManager cleaner = new CYCore.CleanManager();

			Assert.Equal("Your trial period has expired!", title);
			Assert.False(closedEarly);
			// The button counts down 2, then 1, then reads Close Window.
			Assert.Equal("2|1|Close Window|", texts);
			cleaner.GUI.Dispose();
		}
	}
}
