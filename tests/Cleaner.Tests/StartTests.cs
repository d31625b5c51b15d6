/*
 * Starts the program through TestSupport.main and checks what it shows or does. A plain start
 * shows the trial notice and then the main window with its status rows and zero counts. The
 * autoclean switch deletes the configured file debris without opening the file listing. The
 * "/load" and "/unload" switches add and remove the shell command entries under ClassesRoot.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Cleaner.Tests {
	public class StartTests {
		[Fact]
		public void startShowsTrialNoticeThenMainWindowWithCounts() {
			TestSupport.reset();
			string notice = null, title = null, status = null, labels = null;
			TestSupport.whenShown<Display.Forms.frmTrial>(f => {
				notice = TestSupport.control<Label>(f, "labelTrial").Text;
				f.Close();
			});
			TestSupport.whenShown<Display.frmMain>(f => {
				title = f.Text;
				foreach (ListViewItem item in TestSupport.control<ListView>(f, "listViewStatus").Items)
					status += item.Text + "|";
				foreach (string name in new string[] { "checkBoxAddresses", "checkBoxCache", "checkBoxCookies", "checkBoxHistory", "checkBoxMyDebris" })
					labels += TestSupport.control<CheckBox>(f, name).Text + "|";
				f.Close();
			});
			TestSupport.main();

			Assert.Equal("You are on day 1 of your 30-day trial period.", notice);
			Assert.Equal(Data.Constants.TRIAL_TITLE, title);
			// With reset settings, the first row shows SecureClean on with 3 passes.
			Assert.Equal("SecureClean ON (3)|Enabled|Disabled|", status);
			Assert.Equal("Addresses (0):|Cache (0):|Cookies (0; 0 excluded):|History (0):|My Debris (0):|", labels);
		}

		[Fact]
		public void autoCleansWithTheSavedSettingsPastTheNoticeWithoutAsking() {
			TestSupport.reset();
			string file = Path.Combine(TestSupport.tempDir(), "debris.txt");
			File.WriteAllText(file, "debris");
			CYCore.Settings settings = new CYCore.Settings(new Config.RegistryConfiguration());
			settings.fileDebris = new string[] { file };
			// With the progress screen off and the autoclean switch passed, the file must be gone
			// with no window left to answer.
			settings.displayProgressScreen = false;
			string listed = null;
			TestSupport.whenShown<Display.Forms.frmTrial>(f => f.Close());
			// The wipe listing is not the automatic clean's: answered only so that showing it fails, not hangs.
			TestSupport.whenShown<Display.frmDialogTextbox>(f => {
				listed = TestSupport.control<TextBox>(f, "textBoxFiles").Text;
				TestSupport.control<Button>(f, "buttonYes").PerformClick();
			});
			TestSupport.main(Data.Constants.AUTOCLEAN_SWITCH);

			Assert.Null(listed);
			Assert.False(File.Exists(file));
		}

		[Fact]
		public void loadAndUnloadAddAndRemoveTheShellEntry() {
			string command = @"*\shell\" + Data.Constants.TITLE + @"\command";
			TestSupport.main("/load");
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(command)) {
				// The command quotes the executable path and passes the chosen item as "%1" after
				// /wipe.
				Assert.Equal("\"" + Application.ExecutablePath + "\" /wipe \"%1\"", key.GetValue(""));
			}
			Assert.NotNull(Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Directory\shell\" + Data.Constants.TITLE + @"\command"));

			TestSupport.main("/unload");
			Assert.Null(Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"*\shell\" + Data.Constants.TITLE));
			Assert.Null(Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"Directory\shell\" + Data.Constants.TITLE));
		}
	}
}
