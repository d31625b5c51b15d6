using System;
using System.Collections;
using System.Windows.Forms;

namespace Display.Util {
	/// <summary>
	/// Orders ListViewItems by the text of one column, ignoring case; ascending unless
	/// descending is set. An item without that column counts as empty text.
	/// </summary>
	public class ListViewSortByColumn : IComparer {
		public int column;
		public bool descending;

		public int Compare(object x, object y) {
			int result = String.Compare(columnText((ListViewItem)x), columnText((ListViewItem)y), true);
			return descending ? -result : result;
		}

		private string columnText(ListViewItem item) {
			return column < item.SubItems.Count ? item.SubItems[column].Text : String.Empty;
		}
	}
}
