using System;
using System.Collections.Specialized;
using CYCore;
using Data;
using Util;
using Util.FileClorox;

namespace CYDebris.Netscape
{
	/// <summary>
	/// The addresses typed into Netscape, kept in the profile's prefs.js as
	/// user_pref("browser.url_history.URL_1", "http://...");
	/// </summary>
	public class NetscapeAddressDebris : NetscapeLineDebris, IWipeable
	{
		/// <summary>
		/// The start of a typed address line of prefs.js.
		/// </summary>
		private const String ADDRESS_PREF = "user_pref(\"browser.url_history.URL_";

		/// <summary>
		/// Creates a new instance for a profile's prefs.js.
		/// </summary>
		/// <param name="prefs">the path to prefs.js</param>
		public NetscapeAddressDebris(String prefs) : base(prefs)
		{
		}

		/// <summary>
		/// The number of typed addresses.
		/// </summary>
		public override int Total
		{
			get
			{
				int count = 0;
				foreach(String line in readLines())
				{
					if(line.Trim().StartsWith(ADDRESS_PREF)) count ++;
				}
				return count;
			}
		}

		/// <summary>
		/// Removes the typed addresses from prefs.js, keeping its other lines.
		/// </summary>
		public override CleanResults clean()
		{
			return clean(0, Constants.BLOCK_SIZE);
		}

		/// <summary>
		/// Removes the typed addresses from prefs.js, keeping its other lines; the file is
		/// overwritten wipe_times passes before it is written again.
		/// </summary>
		/// <param name="wipe_times">how many times prefs.js is overwritten first</param>
		/// <param name="block_size">the block size to use for the wiping</param>
		/// <returns>detailed information about the cleaning process, one entry per address</returns>
		public CleanResults clean(int wipe_times, int block_size)
		{
			StringCollection kept = new StringCollection();
			StringCollection addresses = new StringCollection();
			foreach(String line in readLines())
			{
				if(line.Trim().StartsWith(ADDRESS_PREF)) addresses.Add(line.Trim());
				else kept.Add(line);
			}

			CloroxResults wipe_results = null;
			DeleteAction action = DeleteAction.DELETED;
			if(addresses.Count > 0)
			{
				try
				{
					wipe_results = rewrite(ListUtil.listToStringArray(kept), false, wipe_times, block_size);
				}
				catch
				{
					action = DeleteAction.NOT_DELETED;
				}
			}

			DeleteAction[] actions = new DeleteAction[addresses.Count];
			for(int i = 0; i < actions.Length; i ++) actions[i] = action;
			return new CleanResults(wipe_results, new DeleteResults(ListUtil.listToStringArray(addresses), actions));
		}
	}
}
