/*
 * Abstract base for one browser's cleaner: subclasses count and read that browser's stored items
 * and clean them against a DebrisList and exclusion filters, optionally with a wipe count and
 * block size.
 */
using System;

using CYCore;
using Data;
using FilterLists;

namespace WebBrowser{
	public abstract class Browser{
		public event EventHandler AdvanceBlock;
		protected CleanManager cleaner;
		protected DebrisList debris_in_progress;

		public Browser(CleanManager cleaner){
			this.cleaner = cleaner;
		}
		
		public abstract int countAddresses();
		public abstract int countCache();
		public abstract int countHistory();
		public abstract int countCookies();
		public abstract ClassifiedCookie[] getCookies();
		public abstract CleanResults clean(DebrisList debris, FilterManager excludes);
		public abstract CleanResults clean(DebrisList debris, FilterManager excludes, int wipe_times, int block_size);
		public abstract void skipWipe();
		
		/// <summary>
		/// Always reports this browser as the sender, whatever sender is passed in.
		/// </summary>
		protected virtual void OnAdvanceBlock(object sender, EventArgs e){
			if(AdvanceBlock!=null) AdvanceBlock(this,e);
		}
	}
}
