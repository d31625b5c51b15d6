using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CYShell {
	/// <summary>
	/// Adds and removes the program's entry on the Explorer right-click menu of files and folders:
	/// "Delete with" and the program's title, which runs the program with /wipe and the item's path.
	/// </summary>
	public class COMManager {
		/// <summary>
		/// The shell keys, under HKEY_CLASSES_ROOT, of the file and folder menus.
		/// </summary>
		private static readonly string[] SHELL_KEYS = { @"*\shell\", @"Directory\shell\" };

		/// <summary>
		/// Method adds the menu entry for files and folders.
		/// </summary>
		public void registerProgram() {
			for (int i = 0; i < SHELL_KEYS.Length; i++) {
				RegistryKey entry = Registry.ClassesRoot.CreateSubKey(SHELL_KEYS[i] + Data.Constants.TITLE);
				entry.SetValue(String.Empty, "Delete with " + Data.Constants.TITLE);
				RegistryKey command = entry.CreateSubKey("command");
				command.SetValue(String.Empty, "\"" + Application.ExecutablePath + "\" /wipe \"%1\"");
				command.Close();
				entry.Close();
			}
		}

		/// <summary>
		/// Method removes the menu entry for files and folders; a missing entry is no error.
		/// </summary>
		public void unRegisterProgram() {
			for (int i = 0; i < SHELL_KEYS.Length; i++)
				Registry.ClassesRoot.DeleteSubKeyTree(SHELL_KEYS[i] + Data.Constants.TITLE, false);
		}
	}
}
