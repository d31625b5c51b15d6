/*
 * Drives My Debris from the dialog that builds the list down to the file bleacher: picking files
 * and a folder, the main window's counts, reloading the list, unlistable subfolders,
 * wipe-then-delete during a clean, FileClorox's per-file outcomes and the /wipe command line.
 * Handlers given to TestSupport.whenShown are registered before the call that opens their form,
 * and each answers its form when it appears. Private members are reached by name with the ANY
 * flags. chmod, ln, chattr and setfsuid tie several tests to Linux and root rights.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Util.FileClorox;
using Xunit;

namespace Cleaner.Tests {
	public class DebrisTests {
		private const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

		/// <summary>
		/// Two files (a, b) and a folder holding two files (c, d) in a new temporary folder.
		/// </summary>
		private static string[] makeDebris(string dir) {
			string folder = Path.Combine(dir, "folder");
			Directory.CreateDirectory(folder);
			string[] files = { Path.Combine(dir, "a.txt"), Path.Combine(dir, "b.bin"), Path.Combine(folder, "c.txt"), Path.Combine(folder, "d.bin") };
			foreach (string file in files)
				File.WriteAllText(file, "private data " + file);
			// Returns a, b and the folder but not c and d, so the list has 3 entries while
			// counting through the folder gives 5 (a, b, the folder, c, d), the figures the tests
			// check.
			return new string[] { files[0], files[1], folder };
		}

		/// <summary>
		/// Once a file or folder dialog of the program is shown, act on the dialog and its form.
		/// </summary>
		private static void answerDialog(Action<CommonDialog> act) {
			// The form is matched by its type name, and its private owner field holds the
			// CommonDialog, which act casts to FileDialog or FolderBrowserDialog.
			TestSupport.whenShown(f => f.GetType().Name == "DialogForm",
				f => act((CommonDialog)f.GetType().GetField("owner", ANY).GetValue(f)));
		}

		/// <summary>
		/// The declaring type is passed because private fields such as fileNameComboBox sit on a
		/// base class, and GetField on the subclass would not return them.
		/// </summary>
		private static object field(object o, Type type, string name) {
			return type.GetField(name, ANY).GetValue(o);
		}

		private static void shell(string command, string args) {
			try { Process.Start(new ProcessStartInfo(command, args) { UseShellExecute = false }).WaitForExit(); } catch (Exception) { }
		}

		/// <summary>
		/// The user whose rights this thread's file access uses (Linux; root may list any folder).
		/// </summary>
		[DllImport("libc")]
		private static extern int setfsuid(int uid);

		[Fact]
		public void myDebrisDialogAddsFilesAndFolderRemovesSelectedAndMainWindowCountsThem() {
			TestSupport.reset();
			string dir = TestSupport.tempDir();
			string[] debris = makeDebris(dir);
			string extra = Path.Combine(dir, "e.txt");
			File.WriteAllText(extra, "e");
			string count = null, extendedCount = null;

			TestSupport.whenShown<Display.Forms.frmTrial>(f => f.Close());
			// Each handler is registered before the button that opens its form or dialog, so the
			// pickers are answered as buttonAddFiles and buttonAddFolder open them.
			TestSupport.whenShown<Display.frmMain>(window => {
				TestSupport.whenShown<Display.frmDebris>(f => {
					// Three quoted paths select three files at once; e.txt is added only for
					// Remove to take out again.
					answerDialog(d => {
						((ComboBox)field(d, typeof(FileDialog), "fileNameComboBox")).Text = "\"" + debris[0] + "\" \"" + debris[1] + "\" \"" + extra + "\"";
						((Button)field(d, typeof(FileDialog), "openSaveButton")).PerformClick();
					});
					TestSupport.control<Button>(f, "buttonAddFiles").PerformClick();
					answerDialog(d => {
						// What choosing the folder in the tree sets.
						((FolderBrowserDialog)d).SelectedPath = debris[2];
						((Button)field(d, typeof(FolderBrowserDialog), "okButton")).PerformClick();
					});
					TestSupport.control<Button>(f, "buttonAddFolder").PerformClick();
					TestSupport.control<ListBox>(f, "listBox").SelectedItem = extra;
					TestSupport.control<Button>(f, "buttonRemove").PerformClick();
					TestSupport.control<Button>(f, "buttonOK").PerformClick();
				});
				TestSupport.control<Button>(window, "buttonMyDebris").PerformClick();
				// The check box text counts list entries, 3; with checkBoxMyDebrisAll ticked it
				// also counts through the folder, 5.
				count = TestSupport.control<CheckBox>(window, "checkBoxMyDebris").Text;
				TestSupport.control<CheckBox>(window, "checkBoxMyDebrisAll").Checked = true;
				extendedCount = TestSupport.control<CheckBox>(window, "checkBoxMyDebris").Text;
				window.Close();
			});
			TestSupport.main();

			Assert.Equal("My Debris (3):", count);
			Assert.Equal("My Debris (5):", extendedCount);
			Assert.Equal(debris, new CYCore.Settings(new Config.RegistryConfiguration()).fileDebris);
		}

		[Fact]
		public void listSurvivesRestartAndVanishedPathIsNotCounted() {
			TestSupport.reset();
			string[] debris = makeDebris(TestSupport.tempDir());
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			cleaner.FileDebris.addFiles(debris);
			Assert.Equal(3, cleaner.getFileDebrisCount(false));
			// After a.txt is deleted, a new CleanManager reads back all three stored paths but
			// counts only the ones that exist: 2, or 4 through the folder (b, the folder, c, d).
			File.Delete(debris[0]);

			CYCore.CleanManager restarted = TestSupport.newCleaner();
			Assert.Equal(2, restarted.getFileDebrisCount(false));
			Assert.Equal(4, restarted.getFileDebrisCount(true));
			Assert.Equal(debris, restarted.Settings.fileDebris);
		}

		[Fact]
		public void aFolderWithASubfolderThatCannotBeListedIsAddedWithThatSubfolderOffline() {
			string folder = makeDebris(TestSupport.tempDir())[2];
			string denied = Path.Combine(folder, "denied");
			Directory.CreateDirectory(denied);
			shell("chmod", "0 \"" + denied + "\"");
			CYDebris.FileDebris debris = new CYDebris.FileDebris();
			// The file-system uid is changed only around addFiles and set back to 0 in finally.
			// During the add the mode-0 folder cannot be listed, while later steps keep root
			// access.
			setfsuid(65534);
			try {
				debris.addFiles(folder);
			} finally {
				setfsuid(0);
			}
			CYDebris.FileDebrisType[] all = debris.getAllFiles();
			// Total counts the one folder added; getAllFiles expands it to 4 entries, denied among
			// them, marked Offline instead of failing the add.
			Assert.Equal(1, debris.Total);
			Assert.Equal(4, all.Length);
			Assert.True(Array.Find(all, f => f.ToString() == denied).Offline);
		}

		[Fact]
		public void noToTheMissingHelperBoxEndsTheCleanOnceAndKeepsMyDebris() {
			TestSupport.reset();
			string[] debris = makeDebris(TestSupport.tempDir());
			CYCore.CleanManager cleaner = TestSupport.newCleaner();
			// With cleanIndexDat on, the clean shows the yes/no box, which is answered No;
			// CleanEnd must then fire once and a.txt must survive.
			cleaner.Settings.cleanIndexDat = true;
			cleaner.FileDebris.addFiles(debris);
			int ends = 0;
			cleaner.CleanEnd += delegate { ends++; };
			TestSupport.whenShown<Display.Forms.frmYesNoBox>(f => TestSupport.control<Button>(f, "buttonNo").PerformClick());
			cleaner.clean(false, false);

			Assert.Equal(1, ends);
			Assert.True(File.Exists(debris[0]));
		}

		[Fact]
		public void statusWindowCountsTheElapsedTimeWhileItsThreadIsHeldAndShowsItOnThatThread() {
			TestSupport.reset();
			Display.frmStatus status = new Display.frmStatus(TestSupport.newCleaner());
			int thread = -1;
			TestSupport.control<Label>(status, "labelElapsedTime").TextChanged += delegate { thread = Thread.CurrentThread.ManagedThreadId; };
			status.Show();
			// A clean holds the window's thread, then adds a row.
			Thread.Sleep(2500);
			// displayMessage is private and overloaded, so it is found by its parameter types; no
			// messages were pumped during the 2.5 s sleep before this row is added.
			typeof(Display.frmStatus).GetMethod("displayMessage", ANY, null, new Type[] { typeof(string), typeof(string), typeof(Data.ErrorList) }, null).Invoke(status, new object[] { "End Time", "now", Data.ErrorList.NONE });
			Assert.NotEqual("0:00", TestSupport.control<ListView>(status, "listViewStatus").Items[0].Text);
			// Pumps messages for up to 3 s (30 × 100 ms) until the label's change arrives; the
			// change must come on this test's thread, which created the window.
			for (int i = 0; i < 30 && thread == -1; i++) {
				Application.DoEvents();
				Thread.Sleep(100);
			}
			status.Close();
			Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
		}

		[Fact]
		public void cleanWipesThenDeletesMyDebrisAndOnlyDeletesWithSecureCleanOff() {
			TestSupport.reset();
			// With My Debris unticked the listed files stay.
			string[] kept = makeDebris(TestSupport.tempDir());
			CYCore.CleanManager unticked = TestSupport.newCleaner();
			unticked.Settings.clearMyDebris = false;
			unticked.FileDebris.addFiles(kept);
			unticked.clean(false, false);
			Assert.True(File.Exists(kept[0]) && File.Exists(kept[1]) && Directory.GetFiles(kept[2]).Length == 2);
			unticked.GUI.Dispose();
			TestSupport.reset();
			string[] rows = new string[2];
			// Run 0 keeps secure clean on; run 1 sets disableSecureClean, and its rows and link
			// bytes show a plain delete.
			for (int run = 0; run < 2; run++) {
				string dir = TestSupport.tempDir();
				string[] debris = makeDebris(dir);
				byte[] before = File.ReadAllBytes(debris[0]);
				// A hard link keeps the wiped content of a.txt readable after the delete.
				string link = Path.Combine(dir, "a.link");
				shell("ln", "\"" + debris[0] + "\" \"" + link + "\"");
				CYCore.CleanManager cleaner = TestSupport.newCleaner();
				cleaner.Settings.disableSecureClean = (run == 1);
				cleaner.FileDebris.addFiles(debris);
				cleaner.clean();
				foreach (Form f in Application.OpenForms) {
					if (f is Display.frmStatus) {
						foreach (ListViewItem item in TestSupport.control<ListView>(f, "listViewStatus").Items)
							rows[run] += item.SubItems[1].Text + ": " + item.SubItems[2].Text + "|";
						f.Close();
						break;
					}
				}

				// Only the link is left, so a, b, the folder and its two files are gone in both
				// runs.
				Assert.Equal(new string[] { link }, Directory.GetFileSystemEntries(dir));
				byte[] left = File.ReadAllBytes(link);
				Assert.Equal(before.Length, left.Length);
				// The length stays the same in both runs but the bytes match only in run 1, so run
				// 0 overwrote a.txt before deleting it.
				Assert.Equal(run == 1, ((System.Collections.IStructuralEquatable)before).Equals(left, System.Collections.StructuralComparisons.StructuralEqualityComparer));
			}
			// Run 0 wipes the 4 files with 3 passes, then deletes 5 entries (the 4 files and the
			// folder); run 1 only deletes.
			Assert.Contains("|MY_DEBRIS: 4 wiped successfully with 3 passes|MY_DEBRIS: 5 deleted successfully|End Time", rows[0]);
			Assert.Contains("|MY_DEBRIS: 5 deleted successfully|End Time", rows[1]);
			Assert.DoesNotContain("wiped", rows[1]);
		}

		[Fact]
		public void bleachSortsEachFileAndOverwritesOnlyTheWritableOnes() {
			string dir = TestSupport.tempDir();
			// One path per outcome. bleach gets 1 and 5 and reports a set of 5, good to locked, so
			// outside at index 0 is left out and must keep its bytes.
			string[] files = { "outside", "good", "missing", "folder", "readonly", "locked" };
			for (int i = 0; i < files.Length; i++)
				files[i] = Path.Combine(dir, files[i]);
			byte[] data = System.Text.Encoding.ASCII.GetBytes(new string('A', 3000));
			foreach (int i in new int[] { 0, 1, 4, 5 })
				File.WriteAllBytes(files[i], data);
			Directory.CreateDirectory(files[3]);
			// Read-only stops a user; root needs the immutable flag.
			File.SetAttributes(files[4], FileAttributes.ReadOnly);
			shell("chattr", "+i \"" + files[4] + "\"");
			FileClorox clorox = new FileClorox(0);
			string events = "";
			EventHandler log = delegate (object sender, EventArgs e) {
				CloroxEventArgs args = (CloroxEventArgs)e;
				// Each event adds the file name, the set's size and the completed count so far;
				// the start and end events carry no name, hence the bare 5/0 and 5/1.
				events += Path.GetFileName(args.SpecificEventFile) + args.FileSet.Length + "/" + args.CurrentResults.Completed.Length + " ";
			};
			clorox.e_BleachingStarting += log;
			clorox.e_FileCompleted += log;
			clorox.e_FileBadPath += log;
			clorox.e_FileBadPermissions += log;
			clorox.e_FileMiscError += log;
			clorox.e_BleachingCompleted += log;

			CloroxResults results;
			// The stream with FileShare.None is held for the whole bleach, so locked cannot be
			// opened for writing.
			using (new FileStream(files[5], FileMode.Open, FileAccess.Read, FileShare.None))
				results = clorox.bleach(files, 1, 5, 2);
			shell("chattr", "-i \"" + files[4] + "\"");

			// Only good completes, so the count stays 1 after it. missing and folder are bad
			// paths, readonly is a permission failure, and locked is a misc error at iteration 1,
			// phase ZEROS.
			Assert.Equal("5/0 good5/1 missing5/1 folder5/1 readonly5/1 locked5/1 5/1 ", events);
			Assert.Equal(new string[] { files[1] }, results.Completed);
			Assert.Equal(new string[] { files[2], files[3] }, results.InvalidFiles);
			Assert.Equal(new string[] { files[4] }, results.BadPermissions);
			CloroxResults.MiscError error = results.getMiscErrorFor(files[5]);
			Assert.Equal(1, error.Iteration);
			Assert.Equal(CloroxCycle.ZEROS, error.Phase);
			Assert.True(clorox.filePhaseVerified(files[1], CloroxCycle.RANDOM));
			foreach (int i in new int[] { 0, 4, 5 })
				Assert.Equal(data, File.ReadAllBytes(files[i]));
		}

		[Fact]
		public void wipeListsTheFilesAndNoKeepsThemYesRemovesThem() {
			TestSupport.reset();
			string dir = TestSupport.tempDir();
			string x = Path.Combine(dir, "x.txt"), y = Path.Combine(dir, "y.txt");
			File.WriteAllText(x, "x");
			File.WriteAllText(y, "y");
			string listed = null;
			// Once per answer: the box lists both paths, each ended by CRLF; No keeps both files
			// and Yes removes them.
			foreach (string answer in new string[] { "buttonNo", "buttonYes" }) {
				TestSupport.whenShown<Display.frmDialogTextbox>(f => {
					listed = TestSupport.control<TextBox>(f, "textBoxFiles").Text;
					TestSupport.control<Button>(f, answer).PerformClick();
				});
				TestSupport.main("/wipe", x + Data.Constants.COMMAND_LINE_DIVIDE + y);
				Assert.Equal(x + "\r\n" + y + "\r\n", listed);
				Assert.Equal(answer == "buttonNo", File.Exists(x) && File.Exists(y));
			}
		}
	}
}
