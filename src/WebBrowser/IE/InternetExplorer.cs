using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using CYCore;
using CYDebris;
using CYDebris.IE;
using Data;
using FilterLists;
using WindowsOS;

namespace WebBrowser.IE{
	/// <summary>
	/// Internet Explorer: its typed addresses, cache, cookies and history, each held by its IE
	/// debris class, and the old index files the boot-time helper leaves beside the program.
	/// A store this machine does not have is left null: it counts 0 and is not cleaned.
	/// </summary>
	public class InternetExplorer : Browser{
		private readonly IEAddressDebris addresses;
		private readonly IECacheDebris cache;
		private readonly IECookieDebris cookies;
		private readonly IEHistoryDebris history;
		private bool clear_index_dat;

		/// <summary>
		/// The index files the boot-time helper leaves in the program's folder.
		/// </summary>
		private static readonly string[] INDEX_DAT_FILES = {
			Constants.SCRIPT_CACHE_FILENAME, Constants.SCRIPT_HISTORY_FILENAME, Constants.SCRIPT_COOKIES_FILENAME
		};

		public InternetExplorer(CleanManager cleaner) : base(cleaner){
			debris_in_progress = DebrisList.NONE;
			clear_index_dat = cleaner.Settings.cleanIndexDat;
			addresses = new IEAddressDebris();
			history = new IEHistoryDebris();
			// The cookie files live in the Cookies folder; the cache needs a subfolder of the
			// InternetCache folder (IECacheDebris.Path). Either folder may be missing ("" on Mono).
			if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.Cookies))){
				cookies = new IECookieDebris();
			}
			string cache_path = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
			if (Directory.Exists(cache_path) && Directory.GetDirectories(cache_path).Length > 0){
				// The cache is every URL cache entry less the cookie and history entries.
				cache = new IECacheDebris(new TempInetFiles(),
					cookies != null ? cookies.CookieCache : new TempInetFiles("cookie:"),
					history.HistoryCache);
			}
			foreach (Debris d in new Debris[]{addresses, cache, cookies, history}){
				if (d != null) d.AdvanceBlock += new EventHandler(OnAdvanceBlock);
			}
		}

		/// <summary>
		/// Whether the old index files are counted and cleaned; starts from Settings.cleanIndexDat.
		/// </summary>
		public bool ClearIndexDat{
			get { return clear_index_dat; }
			set { clear_index_dat = value; }
		}

		public override int countAddresses(){ return count(addresses); }
		public override int countCache(){ return count(cache); }
		public override int countHistory(){ return count(history); }
		public override int countCookies(){ return count(cookies); }

		/// <summary>
		/// The old index files present beside the program, 0 while ClearIndexDat is off.
		/// </summary>
		public int countIndexDat(){
			return getIndexDatFiles().Length;
		}

		public override ClassifiedCookie[] getCookies(){
			return cookies != null ? cookies.Cookies : new ClassifiedCookie[0];
		}

		public override CleanResults clean(DebrisList debris, FilterManager excludes){
			return clean(debris, excludes, 0, 0);
		}

		/// <summary>
		/// Cleans one kind of debris; with wipe_times > 0 the cache, cookie and index files are
		/// overwritten first (the cache and index files in blocks of block_size). Only cookies use excludes.
		/// </summary>
		public override CleanResults clean(DebrisList debris, FilterManager excludes, int wipe_times, int block_size){
			debris_in_progress = debris;
			if (debris == DebrisList.INDEX_DAT) return cleanIndexDat(wipe_times, block_size);
			Debris store = getDebris(debris);
			if (store == null) return new CleanResults(null, new DeleteResults());
			if (debris == DebrisList.COOKIES) return cookies.clean(excludes, wipe_times);
			if (wipe_times > 0 && store is IWipeable) return ((IWipeable)store).clean(wipe_times, block_size);
			return store.clean();
		}

		public override void skipWipe(){
			Debris store = getDebris(debris_in_progress);
			if (store != null) store.skipWipe();
		}

		/// <summary>
		/// The debris object of a kind, null for a kind this browser has no store for here.
		/// </summary>
		private Debris getDebris(DebrisList debris){
			switch (debris){
				case DebrisList.ADDRESSES: return addresses;
				case DebrisList.CACHE: return cache;
				case DebrisList.COOKIES: return cookies;
				case DebrisList.HISTORY: return history;
			}
			return null;
		}

		private int count(Debris store){
			return store != null ? store.Total : 0;
		}

		private string[] getIndexDatFiles(){
			ArrayList found = new ArrayList();
			if (clear_index_dat){
				foreach (string name in INDEX_DAT_FILES){
					string path = Path.Combine(Application.StartupPath, name);
					if (File.Exists(path)) found.Add(path);
				}
			}
			return (string[])found.ToArray(typeof(string));
		}

		/// <summary>
		/// Wipes the old index files when wipe_times > 0, then deletes them, as FileDebris does.
		/// </summary>
		private CleanResults cleanIndexDat(int wipe_times, int block_size){
			FileDebris files = new FileDebris(getIndexDatFiles());
			files.AdvanceBlock += new EventHandler(OnAdvanceBlock);
			return (wipe_times > 0) ? files.clean(wipe_times, block_size) : files.clean();
		}
	}
}
