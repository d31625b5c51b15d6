/*
 * Tests the Settings dialog and the pass-count limits. OK saves to the registry configuration and
 * Cancel keeps what was saved. The "radioButtonWinManual" choice writes one quoted Run value under
 * LocalMachine. The number of passes is clamped between 1 and Data.Constants.MAX_PASSES whether it
 * is set in code or written straight to the registry.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Cleaner.Tests {
	public class SettingsTests {
		private const string RUN_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";

		private static CYCore.Settings newSettings() {
			TestSupport.reset();
			return new CYCore.Settings(new Config.RegistryConfiguration());
		}

		/// <summary>
		/// Opens the Settings dialog on the settings, lets change alter it, then presses the button.
		/// </summary>
		private static void editSettings(CYCore.Settings settings, System.Action<Form> change, string button) {
			TestSupport.whenShown<Display.frmSettings>(f => {
				change(f);
				TestSupport.control<Button>(f, button).PerformClick();
			});
			new Display.frmSettings(settings, Data.Constants.TITLE).ShowDialog();
		}

		[Fact]
		public void settingsDialogSavesOnOkKeepsOnCancelAndWritesTheRunValue() {
			CYCore.Settings settings = newSettings();
			// The Run key is recreated empty so that GetValueNames can only return the value the
			// dialog writes.
			Registry.LocalMachine.DeleteSubKeyTree(RUN_KEY, false);
			Registry.LocalMachine.CreateSubKey(RUN_KEY);
			string warning = null;
			// An answer is queued only to catch any message box; warning staying null shows that
			// none appeared.
			TestSupport.answerMessageBox(DialogResult.OK, text => warning = text);

			editSettings(settings, f => {
				TestSupport.control<TrackBar>(f, "trackBarSecureClean").Value = 10;
				TestSupport.control<RadioButton>(f, "radioButtonWinManual").Checked = true;
			}, "buttonOK");
			string guideline = null;
			editSettings(settings, f => {
				// The label is read before the slider moves to 20, so it reflects the 10 passes
				// saved by the first OK.
				guideline = TestSupport.control<Label>(f, "labelGuidelines").Text;
				TestSupport.control<TrackBar>(f, "trackBarSecureClean").Value = 20;
			}, "buttonCancel");

			Assert.Null(warning);
			// A fresh Settings reads 10 from the registry, which shows Cancel did not store the
			// 20.
			Assert.Equal(10, new CYCore.Settings(new Config.RegistryConfiguration()).numOfWipes);
			Assert.Equal("Satisfies guidelines for commercial use.", guideline);
			Assert.True(settings.startWithWindows);
			RegistryKey run = Registry.LocalMachine.OpenSubKey(RUN_KEY);
			Assert.Equal(new string[] { Data.Constants.TITLE }, run.GetValueNames());
			Assert.Equal("\"" + Application.ExecutablePath + "\"", run.GetValue(Data.Constants.TITLE));
		}

		[Fact]
		public void numberOfPassesStaysWithinItsBounds() {
			CYCore.Settings settings = newSettings();
			settings.numOfWipes = 0;
			Assert.Equal(1, settings.numOfWipes);
			// The value is written directly as the string "99", and reading numOfWipes afterward
			// still caps it at MAX_PASSES.
			new Config.RegistryConfiguration().setValue("numOfWipes", "99");
			Assert.Equal(Data.Constants.MAX_PASSES, settings.numOfWipes);
		}
	}
}
