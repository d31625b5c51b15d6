/*
 * Callbacks from a FilterManager when a cookie address joins or leaves an action list, or before
 * emptying.
 */
using Data;

namespace FilterLists {
	public interface IListsListener {
		void filterLists_ItemAdded(FilterManager manager, CookieAddress ca, CookieAction list);
		void filterLists_ItemRemoved(FilterManager manager, CookieAddress ca, CookieAction list);
		void filterLists_PriorToEmpty (FilterManager manager);
	}
}
