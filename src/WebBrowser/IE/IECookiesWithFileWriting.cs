/*
 * Keeps an in-memory map from each cookie text file in a folder to the cookies read from it, and
 * deletes cookies by rewriting or removing those files. A DirectoryObserver reports new, changed
 * and deleted files, and refresh reloads only those, or every file when forced. Deleting removes
 * cookies from the map first, optionally passes the touched files to FileClorox.bleach, then
 * writes back what is left in each file or deletes a file left empty. When HDCleanup is on,
 * hardDriveCleanup brings the Temporary Internet Files cookie entries and the files on disk back
 * into agreement.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Data;
using Microsoft.Win32;
using Util;
using Util.FileClorox;
using Util.Date;
using WindowsOS;
using WindowsOS.FileObserver;

namespace WebBrowser.IE 
{
	public class IECookiesWithFileWriting : StoredCookies
	{
		private const int INITIAL_CAPACITY = 100;
		private const String FILE_PATTERN = "*.txt";
		/// <summary>
		/// Shared by all instances and read from the registry by the first constructor that runs;
		/// later instances reuse that prefix.
		/// </summary>
		private static String CACHE_PATTERN = null;
		private const String PATTERN_PATH = 
			@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\5.0\Cache\Cookies";
		protected TempInetFiles windows_cache;
		protected DirectoryObserver observer;
		/// <summary>
		/// Keys are file paths and values are ArrayLists of IECookie. SortedList keeps the keys
		/// sorted, which fixes both the order getCookies returns and the order in which files are
		/// searched.
		/// </summary>
		protected SortedList cookies_per_file;
		protected bool m_secureWipe;
		protected FileClorox m_fileClorox;

		public bool HDCleanup;

		#region Properties
		public bool SecureWipe 
		{
			get 
			{
				return m_secureWipe;
			}
			set 
			{
				// Wiping needs a FileClorox, so one must be set before SecureWipe is turned on;
				// turning wiping off is allowed at any time.
				if (value && FileClorox == null) 
				{
					throw new ArgumentException("Before turning secure wiping on, FileClorox must not be null");
				}
				m_secureWipe = value;
			}
		}

		public FileClorox FileClorox
		{
			get 
			{
				return m_fileClorox;
			}
			set 
			{
				// Clearing the FileClorox turns wiping off first, so SecureWipe is never left on
				// without one.
				if (value == null) 
				{
					this.SecureWipe = false;
				}
				m_fileClorox = value;
			}
		}

		public TempInetFiles CookieCache 
		{
			get 
			{
				return this.windows_cache;
			}
		}


		#endregion

		#region Constructors
	
		public IECookiesWithFileWriting(String directory_path):
			this(directory_path, true, null){}
		public IECookiesWithFileWriting(String directory_path, bool p_hdcleanup):
			this(directory_path, p_hdcleanup, null){}
		public IECookiesWithFileWriting(String directory_path, bool p_hdcleanup, FileClorox p_clorox)
		{
			if (!Directory.Exists(directory_path)) 
			{
				throw new DirectoryNotFoundException("directory "+directory_path);
			}

			// A missing key or CachePrefix value falls back to the "cookie:" prefix.
			if (CACHE_PATTERN == null) 
			{
				RegistryKey rk = Registry.CurrentUser.OpenSubKey(PATTERN_PATH, true);
				String cache_prefix = rk != null? (String) rk.GetValue("CachePrefix"): null;
				if (rk != null) rk.Close();
				CACHE_PATTERN = cache_prefix!=null? cache_prefix:"cookie:";
			}

			this.windows_cache = new TempInetFiles(CACHE_PATTERN);
			this.observer = new DirectoryObserver(directory_path, FILE_PATTERN);
			this.cookies_per_file = new SortedList(INITIAL_CAPACITY);
			// Both start off; SetToSecurelyWipe turns them on only when a FileClorox is given.
			this.FileClorox = null;
			this.SecureWipe = false;
			this.HDCleanup = p_hdcleanup;
			if (p_clorox != null) 
			{
				this.SetToSecurelyWipe(p_clorox);
			}
			// Cleanup runs before the first forced refresh, so the map is built from the files
			// that survive it.
			if (HDCleanup) 
			{
				hardDriveCleanup();
			}
			refresh(true); // forced refresh
		}

		#endregion

		#region Methods

		public String getDirectoryName() 
		{
			return observer.getDirectoryPath();
		}

		public ClassifiedCookie[] getCookies() 
		{
			return getCookies(true);
		}

		public void refresh() 
		{
			refresh(true);
		}

		public bool delete(TLSCookie cookie) 
		{
			bool cookie_deleted = false;
			if (cookie != null) 
			{
				this.refresh(false);
				cookie_deleted = deleteCookie(cookie);
				if (HDCleanup) 
				{
					this.hardDriveCleanup();
				}
			}
			return cookie_deleted;
		}

		public bool[] delete(TLSCookie[] cookies) 
		{
			// A null array yields a single false entry rather than an empty array.
			bool[] deleted_results = new bool[(cookies!=null?cookies.Length:1)];
			if (cookies != null) 
			{
				// An incremental refresh runs first, so getCookieFile searches the files as they
				// are now.
				this.refresh(false);
				deleted_results = deleteCookies(cookies);
				if (HDCleanup) 
				{
					this.hardDriveCleanup();
				}
			}
			return deleted_results;
		}

		public int deleteAll() 
		{
			int results = 0;
			// Refreshes first, counts only the successful deletes, then forces a full reload so
			// the map matches the rewritten files.
			ClassifiedCookie[] cookies = getCookies(true);
			bool[] deleteResults = deleteCookies(cookies);
			for (int i = 0; i < deleteResults.Length; i++)
			{
				results += (deleteResults[i]? 1: 0);
			}
			if (HDCleanup) 
			{
				this.hardDriveCleanup();
			}
			refresh(true);
			return results;
		}

		public void SetToSecurelyWipe(FileClorox p_clorox) 
		{
			if (p_clorox == null) 
			{
				throw new ArgumentNullException("FileClorox");
			}
			// FileClorox must be set first, because the SecureWipe setter throws while it is null.
			this.FileClorox = p_clorox;
			this.SecureWipe = true;
		}

		public bool refresh(bool force) 
		{
			bool files_updated = force;
			ArrayList cookies_in_file = null;
			DirectoryUpdate updates = null;
			// update() runs on both paths; a forced refresh ignores its report and reloads every
			// current file instead.
			updates = observer.update();
			if (force) 
			{
				String[] files = observer.getCurrentFileNames();
				cookies_per_file.Clear();
				for (int i = 0; i < files.Length; i++) 
				{
					cookies_in_file = loadFile(files[i]);
					cookies_per_file.Add(files[i], cookies_in_file);
				}
			}
			else 
			{
				String[] update_names = updates.getUpdated();
				String[] delete_names = updates.getDeleted();
				String[] new_names = updates.getNew();
				//Must be first to handle quit, hard-quit, irregular
				//and possible "half" shut downs of IE 6.
				this.clearCookiesByFilename(delete_names);
				// Updated files are removed before they are reloaded, because SortedList.Add
				// throws on a key that is already present; the same holds for a new name already
				// in the map.
				this.clearCookiesByFilename(update_names);
				for (int i = 0; i < update_names.Length; i++) 
				{
					cookies_in_file = loadFile(update_names[i]);
					cookies_per_file.Add(update_names[i], cookies_in_file);
				}
				for (int i = 0; i < new_names.Length; i++) 
				{
					cookies_in_file = loadFile(new_names[i]);
					cookies_per_file.Add(new_names[i], cookies_in_file);
				}
				// Returns true when forced; otherwise true only when the observer reported at
				// least one change.
				files_updated = (update_names.Length+delete_names.Length+new_names.Length)>0;
			}
			return files_updated;
		}

		public ClassifiedCookie[] getCookies(bool refresh) 
		{
			if (refresh) 
			{
				this.refresh(false);
			}
			ArrayList cookiecollection = this.convertListToArray();
			ClassifiedCookie[] cookies = new ClassifiedCookie[cookiecollection.Count];
			cookiecollection.CopyTo(cookies);
			return cookies;
		}

		public bool contains(TLSCookie cookie) 
		{
			return (this.getCookieFile(cookie) != null);
		}

		/// <summary>
		/// Lists each file name followed by its value list's ToString in parentheses, one file per
		/// line.
		/// </summary>
		public override String ToString() 
		{
			StringBuilder b = new StringBuilder();
			Object[] file_names = new Object[this.cookies_per_file.Count];
			this.cookies_per_file.Keys.CopyTo(file_names, 0);
			for (int i = 0; i < file_names.Length; i++) 
			{
				b.Append(i>0?"\n":string.Empty);
				b.Append(file_names[i].ToString());
				b.Append('(');
				b.Append(this.cookies_per_file[file_names[i]].ToString());
				b.Append(')');
			}
			return b.ToString();
		}

		#region Protected Methods

		/// <summary>
		/// Scans files in key order and returns the first whose list contains the cookie, using
		/// ArrayList.Contains and so the cookie's Equals. Returns null when no file holds it.
		/// </summary>
		protected String getCookieFile(TLSCookie cookie) 
		{
			String cookie_file = null;
			Object[] file_names = new Object[this.cookies_per_file.Count];
			this.cookies_per_file.Keys.CopyTo(file_names, 0);
			for (int i = 0; cookie_file == null && i < file_names.Length; i++) 
			{
				String file = (String) file_names[i];
				ArrayList cookies_in_file = (ArrayList) this.cookies_per_file[file];
				cookie_file = cookies_in_file!=null && cookies_in_file.Contains(cookie)? 
					file: null;
			}
			return cookie_file;
		}

		protected int clearCookiesByFilename(String[] file_names) 
		{
			int cookies_cleared = 0;
			for (int i = 0; i < file_names.Length; i++) 
			{
				cookies_cleared += this.clearCookiesByFilename(file_names[i]);
			}
			return cookies_cleared;
		}

		/// <summary>
		/// Drops a file's cookies from the map only and leaves the file on disk untouched. Returns
		/// how many cookies were dropped, or 0 for an unknown file.
		/// </summary>
		protected int clearCookiesByFilename(String file_name) 
		{
			int cookies_cleared = 0;
			if (this.cookies_per_file.ContainsKey(file_name)) 
			{
				ArrayList cookies_in_file = (ArrayList) cookies_per_file[file_name];
				cookies_cleared = cookies_in_file.Count;
				cookies_per_file.Remove(file_name);
			}
			return cookies_cleared;
		}
	
		protected ArrayList loadFile(String file_name) 
		{
			ArrayList cookies_in_file = new ArrayList();
			IECookie[] cookies = IECookieFiles.readCookies(file_name);
			cookies_in_file.AddRange(cookies);
			return cookies_in_file;
		}

		protected bool deleteCookie(TLSCookie cookie) 
		{
			bool success = false;
			if (cookie != null) 
			{
				String cookie_file = this.getCookieFile(cookie);
				// A cookie found in no file gives a null key, which SortedList does not take, so
				// there is nothing to delete.
				ArrayList cookies_in_file = cookie_file != null ? (ArrayList) cookies_per_file[cookie_file] : null;
				if (cookies_in_file != null && cookies_in_file.Contains(cookie)) 
				{
					cookies_in_file.Remove(cookie);
					// The file is handed to bleach before it is rewritten or deleted.
					if (this.SecureWipe && this.FileClorox != null) 
					{
						this.FileClorox.bleach(new String[]{cookie_file});
					}
					if (cookies_in_file.Count > 0) 
					{
						TLSCookie[] cookies_to_write = (TLSCookie[])
							cookies_in_file.ToArray(Type.GetType("Data.TLSCookie"));
						IECookieFiles.writeCookies(cookie_file, cookies_to_write);
					}
					else 
					{
						File.Delete(cookie_file);
					}
					success = true;
				}
			}
			return success;
		}

		/// <summary>
		/// Removes every matched cookie from the map first and records each touched file once, so
		/// each file is wiped and rewritten once however many of its cookies go. For example, with
		/// A and B in f1 and C in f2, deleting A and C rewrites f1 with B alone, deletes f2 and
		/// returns true, true. A cookie found in no file keeps false.
		/// </summary>
		protected bool[] deleteCookies(TLSCookie[] cookies) 
		{
			bool [] success = new bool[cookies!=null? cookies.Length:1];
			if (cookies != null) 
			{
				//use array list to avoid a loop and checking if string is already
				//added with a hash map.
				ArrayList file_to_update = new ArrayList();
				for (int i = 0; i < cookies.Length; i++) 
				{
					String cookie_file = this.getCookieFile(cookies[i]);
					ArrayList cookies_in_file = cookie_file != null ? (ArrayList) cookies_per_file[cookie_file] : null;
					if (cookies_in_file != null && cookies_in_file.Contains(cookies[i])) 
					{
						cookies_in_file.Remove(cookies[i]);
						if (!file_to_update.Contains(cookie_file)) 
						{
							file_to_update.Add(cookie_file);
						}
						success[i] = true;
					}
				}
				String[] updated_files = (String[]) file_to_update.ToArray(Type.GetType("System.String"));
				if (this.SecureWipe && this.FileClorox != null) 
				{
					this.FileClorox.bleach(updated_files);
				}
				for (int i = 0; i < updated_files.Length; i++) 
				{
					String filename = updated_files[i];
					ArrayList cookies_in_file = (ArrayList) cookies_per_file[filename];
					if (cookies_in_file.Count > 0) 
					{
						TLSCookie[] cookies_left_in_file = (TLSCookie[]) 
							cookies_in_file.ToArray(Type.GetType("Data.TLSCookie"));
						IECookieFiles.writeCookies(filename, cookies_left_in_file);
					}
					else 
					{
						File.Delete(filename);
					}
				}
			}
			else 
			{
				success[0] = false;
			}
			return success;
		}

		protected void hardDriveCleanup() 
		{
			String [][] differences = null;
			String [][] cache_entries = null;
			String [] cache_urls = null;
			String [] actual_files_names = null;
			String [] files_only_in_cache = null;
			String [] files_only_on_disk = null;
			String [] cache_files = null;
			//Not just a hard drive cleanup (the files in the file system),
			//but a cleanup of the subsystems and the caches of unused
			//or obsolete cookie entries.

			//Get each entry by the two caches available to access:
			//File System and TEMPORARY INTERNET FILES API.
			cache_entries = this.windows_cache.getEntries();
			// getEntries returns URLs at index 0 and local file names at index 1.
			cache_urls = cache_entries[0];
			cache_files = cache_entries[1];
			actual_files_names = Directory.GetFiles(this.observer.getDirectoryPath(), FILE_PATTERN);

			//Get the unique entries from each.
			differences = StringUtil.getDifferences(cache_files, actual_files_names);
			// differences[0] holds names found only in the cache API and differences[1] names found only
			// on disk.
			files_only_in_cache = differences[0];
			files_only_on_disk = differences[1];
			//For the entries that only appear in pattern space, remove them from TIF
			for (int i = 0; i < files_only_in_cache.Length; i++) 
			{
				String lingering_file = files_only_in_cache[i];
				// URLs and local file names share indexes in getEntries, so this maps a
				// file to its cache entry's URL.
				int search_index = Array.IndexOf(cache_files, lingering_file);
				if (search_index >= 0) 
				{
					String url = cache_urls[search_index];
					TempInetFiles.deleteEntry(url);
				}
			}
			//For the entries that only appear in the file system, remove them from the
			//file system.
			for (int i = 0; i < files_only_on_disk.Length; i++) 
			{
				String lingering_file = files_only_on_disk[i];
				// The file's cookies are dropped from the map before the file is wiped and
				// deleted, so later lookups do not point at a missing file.
				this.clearCookiesByFilename(lingering_file);
				if (this.SecureWipe && this.FileClorox != null) 
				{
					this.FileClorox.bleach(new String[]{lingering_file});
				}
				File.Delete(lingering_file);
			}
		
		}

		/// <summary>
		/// Flattens the per-file lists in key order, so the cookies of one file stay together.
		/// </summary>
		protected ArrayList convertListToArray() 
		{
			ArrayList toReturnList = new ArrayList();
			ArrayList [] arrays = new ArrayList[this.cookies_per_file.Count];
			Object [] objects = new Object[this.cookies_per_file.Count];
			this.cookies_per_file.Values.CopyTo(objects, 0);
			Array.Copy(objects, 0, arrays, 0, objects.Length);
			
			for (int i = 0; i < arrays.Length; i++) 
			{
				toReturnList.AddRange(arrays[i]);
			}

			return toReturnList;
		}

		#endregion Protected Methods

		#endregion Methods	

	}
}
