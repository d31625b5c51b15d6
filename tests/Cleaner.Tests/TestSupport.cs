using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cleaner.Tests {
	/// <summary>
	/// Shared test helpers: fresh settings, temporary folders, and answers to modal dialogs.
	/// The tests run with HOME and MONO_REGISTRY_PATH in a temporary folder (tests/run).
	/// </summary>
	public static class TestSupport {
		private static readonly ArrayList handlers = new ArrayList();
		private static readonly ArrayList handled = new ArrayList();

		/// <summary>
		/// Forgets the saved settings, the cookie lists beside the program and any pending answers.
		/// The dialogs answered so far are disposed, the last shown first (a dialog's message box
		/// before the dialog), so that none is left for Mono's finalizer.
		/// </summary>
		public static void reset() {
			foreach (EventHandler h in handlers)
				Application.Idle -= h;
			handlers.Clear();
			for (int i = handled.Count - 1; i >= 0; i--)
				((Form)handled[i]).Dispose();
			handled.Clear();
			Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Data.Constants.TITLE, false);
			// The keys that every Windows has and the start command creates.
			foreach (string name in new string[] { "Run", "RunOnce" })
				Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\" + name).Close();
			foreach (string name in new string[] { "always.dat", "never.dat" })
				File.Delete(Path.Combine(Application.StartupPath, name));
		}

		/// <summary>
		/// A new empty folder.
		/// </summary>
		public static string tempDir() {
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Once a visible form that matches is open (a modal dialog included), act on it. Answers
		/// registered earlier take the earlier forms.
		/// </summary>
		public static void whenShown(Predicate<Form> match, Action<Form> act) {
			EventHandler idle = null;
			idle = delegate {
				foreach (Form f in new ArrayList(Application.OpenForms)) {
					if (f.Visible && !handled.Contains(f) && match(f)) {
						Application.Idle -= idle;
						handlers.Remove(idle);
						handled.Add(f);
						act(f);
						return;
					}
				}
			};
			handlers.Add(idle);
			Application.Idle += idle;
		}

		/// <summary>
		/// Once a form of type T is shown, act on it.
		/// </summary>
		public static void whenShown<T>(Action<T> act) where T : Form {
			whenShown(f => f is T, f => act((T)f));
		}

		/// <summary>
		/// Answers the next message box with the result and hands its text to seen (may be null).
		/// </summary>
		public static void answerMessageBox(DialogResult result, Action<string> seen) {
			whenShown(f => f.GetType().Name == "MessageBoxForm", f => {
				if (seen != null) seen(messageText(f));
				f.DialogResult = result;
			});
		}

		/// <summary>
		/// The text of a message box.
		/// </summary>
		public static string messageText(Form box) {
			FieldInfo field = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			return field == null ? box.Text : (string)field.GetValue(box);
		}

		/// <summary>
		/// A control of the form by its field name, e.g. "buttonOK".
		/// </summary>
		public static T control<T>(Form form, string name) where T : class {
			return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(form) as T;
		}

		/// <summary>
		/// Runs the program's start with the command line arguments given.
		/// </summary>
		public static void main(params string[] args) {
			typeof(CYCore.CleanManager).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
		}

		/// <summary>
		/// The main cleaner as the program starts it, past the trial notice.
		/// </summary>
		public static CYCore.CleanManager newCleaner() {
			whenShown<Display.Forms.frmTrial>(f => f.Close());
			return new CYCore.CleanManager();
		}
	}
}
