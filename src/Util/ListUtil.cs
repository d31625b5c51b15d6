using System;
using System.Collections;
using System.Collections.Specialized;

namespace Util{
	/// <summary>
	/// Conversions of collections into arrays and strings.
	/// </summary>
	public class ListUtil{
		/// <summary>
		/// Copies the strings of the collection, in order, into a new array.
		/// </summary>
		public static string[] listToStringArray(StringCollection list){
			string[] result = new string[list.Count];
			list.CopyTo(result, 0);
			return result;
		}

		/// <summary>
		/// Joins the elements of the collection, in order, with the separator between them.
		/// </summary>
		public static string listToString(ICollection list, string separator){
			object[] items = new object[list.Count];
			list.CopyTo(items, 0);
			return ArrayUtil.toString(items, separator);
		}
	}
}
