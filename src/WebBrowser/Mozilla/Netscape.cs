using System;
using System.Collections;
using System.IO;

using CYCore;
using CYDebris;
using CYDebris.Netscape;
using Data;
using FilterLists;
using Util.FileClorox;

namespace WebBrowser.Mozilla{
	/// <summary>
	/// Netscape and the Mozilla based browsers: a profile for each prefs.js of the settings'
	/// Netscape paths, the folder around it holding the profile's cache, cookies and history.
	/// </summary>
	public class Netscape : Browser{
		private const string CACHE_DIRECTORY = "Cache";
		private const string COOKIE_FILE = "cookies.txt";
		/// <summary>
		/// history.dat of the Mozilla based profiles, netscape.hst of the older ones.
		/// </summary>
		private static readonly string[] HISTORY_FILES = {"history.dat", "netscape.hst"};

		/// <summary>
		/// The debris whose clean is in progress, which skipWipe reaches.
		/// </summary>
		private Debris debris_cleaning;
		/// <summary>
		/// Set by skipWipe: the profiles left in the clean in progress are not wiped.
		/// </summary>
		private bool skip_wipe;

		public Netscape(CleanManager cleaner):base(cleaner){
		}

		public override int countAddresses(){
			return count(DebrisList.ADDRESSES);
		}

		public override int countCache(){
			return count(DebrisList.CACHE);
		}

		public override int countHistory(){
			return count(DebrisList.HISTORY);
		}

		public override int countCookies(){
			return count(DebrisList.COOKIES);
		}

		/// <summary>
		/// The cookies of every profile.
		/// </summary>
		public override ClassifiedCookie[] getCookies(){
			ArrayList cookies = new ArrayList();
			foreach(ICookieDebris profile in getDebris(DebrisList.COOKIES)) cookies.AddRange(profile.Cookies);
			return (ClassifiedCookie[])cookies.ToArray(Type.GetType("Data.ClassifiedCookie"));
		}

		public override CleanResults clean(DebrisList debris, FilterManager excludes){
			return clean(debris, excludes, 0, Constants.BLOCK_SIZE);
		}

		/// <summary>
		/// Cleans the debris of every profile, overwriting it wipe_times passes first when
		/// wipe_times > 0; excludes holds the cookies to keep.
		/// </summary>
		public override CleanResults clean(DebrisList debris, FilterManager excludes, int wipe_times, int block_size){
			CloroxResults wipe_results = (wipe_times > 0) ? new CloroxResults() : null;
			DeleteResults delete_results = new DeleteResults();
			CleanResults results;

			debris_in_progress = debris;
			skip_wipe = false;
			foreach(Debris profile in getDebris(debris)){
				debris_cleaning = profile;
				profile.AdvanceBlock += new EventHandler(OnAdvanceBlock);
				int times = skip_wipe ? 0 : wipe_times;
				if(profile is ICookieDebris) results = ((ICookieDebris)profile).clean(excludes, times);
				else if(times > 0) results = ((IWipeable)profile).clean(times, block_size);
				else results = profile.clean();

				if(results.WipeResults != null && wipe_results != null) wipe_results.add(results.WipeResults);
				delete_results.add(results.DeleteResults);
			}
			debris_cleaning = null;
			return new CleanResults(wipe_results, delete_results);
		}

		/// <summary>
		/// Stops the wipe in progress; the rest of the clean deletes without wiping.
		/// </summary>
		public override void skipWipe(){
			skip_wipe = true;
			Debris profile = debris_cleaning;
			if(profile != null) profile.skipWipe();
		}

		private int count(DebrisList debris){
			int total = 0;
			foreach(Debris profile in getDebris(debris)) total += profile.Total;
			return total;
		}

		/// <summary>
		/// One debris of the kind given for each profile; a profile whose folder or files are
		/// missing gets an empty one. There are none while Netscape cleans are off, nor for a
		/// kind of debris that Netscape does not have.
		/// </summary>
		private Debris[] getDebris(DebrisList debris){
			string[] prefs = cleaner.Settings.enableNetscape ? cleaner.Settings.netscapePaths : new string[0];
			Debris[] profiles = new Debris[prefs.Length];
			for(int i = 0; i < prefs.Length; i++){
				string folder = Path.GetDirectoryName(prefs[i]);
				switch(debris){
					case DebrisList.ADDRESSES:
						profiles[i] = new NetscapeAddressDebris(prefs[i]);
						break;
					case DebrisList.CACHE:
						string cache = Path.Combine(folder, CACHE_DIRECTORY);
						profiles[i] = new FileDebris(Directory.Exists(cache) ? Directory.GetFiles(cache) : new string[0]);
						break;
					case DebrisList.COOKIES:
						profiles[i] = new NetscapeCookieDebris(Path.Combine(folder, COOKIE_FILE));
						break;
					case DebrisList.HISTORY:
						ArrayList history = new ArrayList();
						foreach(string name in HISTORY_FILES){
							if(File.Exists(Path.Combine(folder, name))) history.Add(Path.Combine(folder, name));
						}
						profiles[i] = new FileDebris((string[])history.ToArray(typeof(string)));
						break;
					default:
						return new Debris[0];
				}
			}
			return profiles;
		}
	}
}
