using System;
using System.Collections;
using Data;

namespace FilterLists {
	/// <summary>
	/// Holds the cookie filter lists: accept ("always keep"), session only and reject ("never
	/// keep"). An address sits on one list at a time; adding it to a list takes it off the others.
	/// </summary>
	public class FilterManager {
		/// <summary>
		/// One list per CookieAction, indexed by its value; UNKNOWN's slot stays empty.
		/// </summary>
		private ArrayList[] lists;

		public FilterManager(CookieAddress[] accepts, CookieAddress[] sessionOnly, CookieAddress[] rejects) {
			lists = new ArrayList[] {new ArrayList(), new ArrayList(), new ArrayList(), new ArrayList()};
			add(accepts, CookieAction.ACCEPT);
			add(sessionOnly, CookieAction.SESSION_ONLY);
			add(rejects, CookieAction.REJECT);
		}

		/// <summary>
		/// The action of the most specific entry that matches the address, UNKNOWN where none
		/// does. Between entries of the same SpecificLevel the stricter list wins: REJECT over
		/// SESSION_ONLY over ACCEPT.
		/// </summary>
		public CookieAction characterize(CookieAddress address) {
			CookieAction action = CookieAction.UNKNOWN;
			int best = -1;
			for (int a = (int)CookieAction.ACCEPT; a < lists.Length; a++) {
				foreach (CookieAddress entry in lists[a]) {
					int level = (int)entry.getSpecificLevel();
					if (level >= best && entry.matches(address)) {
						best = level;
						action = (CookieAction)a;
					}
				}
			}
			return action;
		}

		public void addAccept(CookieAddress address) { add(address, CookieAction.ACCEPT); }
		public void addAccept(CookieAddress[] addresses) { add(addresses, CookieAction.ACCEPT); }
		public void addReject(CookieAddress address) { add(address, CookieAction.REJECT); }
		public void removeAccept(CookieAddress address) { lists[(int)CookieAction.ACCEPT].Remove(address); }
		public void removeReject(CookieAddress address) { lists[(int)CookieAction.REJECT].Remove(address); }

		/// <summary>
		/// Takes the address off whichever list holds it.
		/// </summary>
		public void remove(CookieAddress address) {
			foreach (ArrayList list in lists) list.Remove(address);
		}

		public void empty() {
			foreach (ArrayList list in lists) list.Clear();
		}

		/// <summary>
		/// Drops each entry without wildcards that a broader entry of the same list matches (repeats
		/// never get in: adding takes an address off every list first; wildcard entries all stay,
		/// as one matching the other's text does not show that it decides all its cookies),
		/// unless an entry of another list, at least as specific as that broader one, overlaps it
		/// (one matches the other's text) and so could decide its cookies otherwise once it is gone.
		/// </summary>
		public void compress() {
			for (int a = 0; a < lists.Length; a++) {
				foreach (CookieAddress entry in lists[a].ToArray()) {
					SpecificLevel level = entry.getSpecificLevel();
					if (level != SpecificLevel.HOST_SPECIFIC && level != SpecificLevel.SPECIFIC) continue;
					foreach (CookieAddress broader in lists[a]) {
						if (!broader.Equals(entry) && broader.getSpecificLevel() <= level
								&& broader.matches(entry) && !contested(entry, broader, a)) {
							lists[a].Remove(entry);
							break;
						}
					}
				}
			}
		}

		public CookieAddress[] getAccepts() { return toArray(CookieAction.ACCEPT); }
		public CookieAddress[] getRejects() { return toArray(CookieAction.REJECT); }

		private bool contested(CookieAddress entry, CookieAddress broader, int list) {
			for (int a = 0; a < lists.Length; a++) {
				if (a == list) continue;
				foreach (CookieAddress other in lists[a]) {
					if (other.getSpecificLevel() >= broader.getSpecificLevel() && (other.matches(entry) || entry.matches(other)))
						return true;
				}
			}
			return false;
		}

		private void add(CookieAddress address, CookieAction action) {
			if (address == null) return;
			remove(address);
			lists[(int)action].Add(address);
		}

		private void add(CookieAddress[] addresses, CookieAction action) {
			if (addresses == null) return;
			foreach (CookieAddress address in addresses) add(address, action);
		}

		private CookieAddress[] toArray(CookieAction action) {
			return (CookieAddress[])lists[(int)action].ToArray(typeof(CookieAddress));
		}
	}
}
