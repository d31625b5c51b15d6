using System;
using System.Collections;
using Microsoft.Win32;

namespace Config{
	/// <summary>
	/// Configuration kept in the registry under HKEY_CURRENT_USER\Software\ and the program's title.
	/// A key without a group is a value of that key; a group is a subkey whose values are its
	/// key/value pairs. Every call reads or writes the registry at once.
	/// </summary>
	public class RegistryConfiguration : Configuration{
		private readonly string root = @"Software\" + Data.Constants.TITLE;

		/// <summary>
		/// Opens the key of a group (the root key for a null or empty group); null when it does not
		/// exist and create is false.
		/// </summary>
		private RegistryKey openGroup(string group, bool create){
			string path = (group == null || group.Length == 0) ? root : root + @"\" + group;
			return create ? Registry.CurrentUser.CreateSubKey(path) : Registry.CurrentUser.OpenSubKey(path, true);
		}

		public string getValue(string key){
			return getValue(null, key);
		}

		public string getValue(string group, string key){
			RegistryKey rk = openGroup(group, false);
			if(rk == null) return null;
			object val = rk.GetValue(key);
			rk.Close();
			return (val == null) ? null : val.ToString();
		}

		public void setValue(string key, string val){
			setValue(null, key, val);
		}

		public void setValue(string group, string key, string val){
			RegistryKey rk = openGroup(group, true);
			rk.SetValue(key, (val == null) ? String.Empty : val);
			rk.Close();
		}

		/// <summary>
		/// The old values of the group are dropped; the new ones are stored in order under the
		/// names 0, 1, 2...
		/// </summary>
		public void setGroupValues(string group, string[] values){
			deleteKey(group);
			RegistryKey rk = openGroup(group, true);
			for(int i = 0; i < values.Length; i++)
				rk.SetValue(i.ToString(), values[i]);
			rk.Close();
		}

		public void deleteValue(string key){
			deleteValue(null, key);
		}

		public void deleteValue(string group, string key){
			RegistryKey rk = openGroup(group, false);
			if(rk == null) return;
			rk.DeleteValue(key, false);
			rk.Close();
		}

		public void deleteKey(string group){
			Registry.CurrentUser.DeleteSubKeyTree(root + @"\" + group, false);
		}

		public string[] getGroupNames(string group){
			RegistryKey rk = openGroup(group, false);
			if(rk == null) return new string[0];
			string[] names = rk.GetValueNames();
			rk.Close();
			// Names written by setGroupValues are numbers; they are put back in their numeric order.
			Array.Sort(names, new GroupOrder());
			return names;
		}

		public string[] getGroupValues(string group){
			string[] names = getGroupNames(group);
			string[] values = new string[names.Length];
			for(int i = 0; i < names.Length; i++)
				values[i] = getValue(group, names[i]);
			return values;
		}

		/// <summary>
		/// Orders numeric names by their value and other names after them, by their text.
		/// </summary>
		private class GroupOrder : IComparer{
			public int Compare(object x, object y){
				int a, b;
				bool na = Int32.TryParse((string)x, out a), nb = Int32.TryParse((string)y, out b);
				if(na && nb) return a.CompareTo(b);
				if(na != nb) return na ? -1 : 1;
				return String.CompareOrdinal((string)x, (string)y);
			}
		}
	}
}
