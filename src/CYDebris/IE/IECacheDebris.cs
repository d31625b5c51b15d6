/*
 * Collects the Internet Explorer cache as a list of IECacheType entries and deletes them.
 * getCacheFiles scans the cache folder and its first-level subfolders on disk. getCacheAPI then
 * merges in the cache-API entries that belong to neither the cookie cache nor the history cache,
 * and gives those entries a URL. An entry with a URL is deleted through TempInetFiles.deleteEntry
 * and one without through File.Delete, after which the scanned folders are tried for removal. The
 * Cache and Directories lists are shared state that resetDebris rebuilds before Total and clean()
 * read them.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using CYCore;
using Microsoft.Win32;
using WebBrowser.IE;
using WindowsOS;

namespace CYDebris.IE
{
	public class IECacheDebris : Debris, IWipeable
	{
	
		private ArrayList Cache;
		private StringCollection Directories;
		private readonly TempInetFiles All;
		private readonly TempInetFiles CookieCache;
		private readonly TempInetFiles History;
		//Index.dat is essential for proper functioning of IE.  It should NOT be deleted by this program.
	    private String[] excludes = { "desktop.ini", @"index.dat" };

		/// <summary>
		/// The three caches must be assigned before getCacheFiles and getCacheAPI run, since
		/// getCacheAPI subtracts the cookie and history entries from All.
		/// </summary>
		public IECacheDebris(TempInetFiles All, TempInetFiles CookieCache, TempInetFiles History) 
		{
			this.All = All;
			this.CookieCache = CookieCache;
			this.History = History;
			Cache = new ArrayList();
			Directories = new StringCollection();
			getCacheFiles();
			getCacheAPI();
		}

		public String Path
		{
			get
			{
				String profPath = Environment.GetFolderPath(System.Environment.SpecialFolder.InternetCache);
				String []subDirs = Directory.GetDirectories(profPath);
				// Takes the first subdirectory of the InternetCache folder; if that folder has no
				// subdirectory, the index throws.
				return subDirs[0];
			}
		}

		public override int Total
		{
			get
			{
				// Rebuilds both lists so the count reflects the disk and the cache as they are
				// now, not as they were at construction.
				resetDebris();
				return Cache.Count;
			}
		}

		private void resetDebris()
		{
			Cache.Clear();
			Directories.Clear();
			getCacheFiles();
			getCacheAPI();
		}

		private String[] convertFromArrayToString() 
		{
			String[] ret = new String[Cache.Count];
			for (int i = 0; i < Cache.Count; i++) 
			{
				IECacheType entry = (IECacheType) Cache[i];
				ret[i] = entry.FileName;
			}
			return ret;
		}

		//Overridden method
		public override CleanResults clean()
		{	
			resetDebris();
			return new CleanResults(null, delete());
		}

		//Overloaded to use Clorox
		public CleanResults clean(int wipe_times, int block_size) 
		{
			skip_wipe = false;
			Util.FileClorox.CloroxResults clorox_results = null;
			DeleteResults deleteresults = null;
			// Unlike clean(), this reads Cache as it stands, without calling resetDebris first;
			// the lists are rebuilt only after deleting.
			String[] str_cache = convertFromArrayToString();
			if (wipe_times>0 && block_size>0) 
			{
				clorox_results = wipe(ref str_cache, wipe_times, block_size);
			}
			if (clorox_results == null) 
			{
				deleteresults = delete(0, str_cache.Length, null);
			}
			else 
			{
				// File names that the wipe reports in BadPermissions are passed as excludes, so
				// those entries are reported EXCLUDED instead of deleted.
				deleteresults = delete(0, str_cache.Length,clorox_results.BadPermissions);
			}
			resetDebris();
			return new CleanResults(clorox_results, deleteresults);
		}

		private DeleteResults delete() 
		{
			return delete(0, Cache.Count, null);
		}

		/// <summary>
		/// Fills result slots from 0 while reading Cache from start, so slot j matches Cache[start
		/// + j]. The excludes parameter hides the field of the same name and matches whole file
		/// names exactly. For example, with start 0 and length 2 over a URL-backed entry and a
		/// plain file, the first goes through TempInetFiles.deleteEntry and the second through
		/// File.Delete.
		/// </summary>
		private DeleteResults delete(int start, int length, String[] excludes)
		{
			String[] filename = new String[length];
			Data.DeleteAction[] Action = new Data.DeleteAction[length];
			int j = 0;
			bool isExcluded = false;
			for (int i = start; i < length+start; i++)
			{
				IECacheType entry = (IECacheType) Cache[i];
				filename[j] = entry.FileName;
				if (excludes != null && excludes.Length > 0) {
					for (int k = 0; k < excludes.Length; k++) 
					{
						if (entry.FileName.Equals(excludes[k])) 
						{
							isExcluded = true;
							break;
						}
					}
				}
				// The flag is reset here so the next entry starts out not excluded; an excluded
				// entry is kept and reported as excluded.
				if (isExcluded) {
					isExcluded = false;
					Action[j] = Data.DeleteAction.EXCLUDED;
				}
				else if (entry.URL != null)
				{
					Action[j] =  (TempInetFiles.deleteEntry(entry.URL)? 
						Data.DeleteAction.DELETED : Data.DeleteAction.NOT_DELETED);
				}
				else
				{
					try 
					{
						File.Delete(entry.FileName);
						Action[j] = Data.DeleteAction.DELETED;
					}
					catch 
					{
						Action[j] = Data.DeleteAction.NOT_DELETED;
					}
				}
				j++;
			}

			//must delete directories after; only emptied ones go, so the excluded files stay
			for (int i = 0; i < Directories.Count; i++) 
			{
				try 
				{
					Directory.Delete(Directories[i], false);
				}
				catch {}
			}

			return new DeleteResults(filename, Action);
		}

		/// <summary>
		/// Matches by suffix, so any path ending in desktop.ini or index.dat, in any scanned
		/// folder, is left out of the scan.
		/// </summary>
		private bool isExcluded(String filename) 
		{
			bool isExcluded = false;
			for (int i = 0; i < excludes.Length; i++) 
			{
				if (filename.EndsWith(excludes[i])) 
				{
					isExcluded = true;
					break;
				}
			}
			return isExcluded;
		}

		private void getCacheFiles()
		{
			// Lists only the top-level subfolders and the cache folder itself; GetFiles is not
			// recursive, so files nested deeper are not collected.
			Directories.AddRange(Directory.GetDirectories(Path));
			Directories.Add(Path);	
			for (int i = 0; i < Directories.Count; i++) 
			{
				String[] files = Directory.GetFiles(Directories[i]);
				for (int j = 0; j < files.Length; j++) 
				{
					if (!isExcluded(files[j]))
						Cache.Add(new IECacheType(files[j], null));
				}
			}
		}

		private void getCacheAPI()
		{
			// The first array from getDifferences holds the items of its first argument that are
			// absent from the second. So names ends up as All's file names minus those of the
			// cookie and history caches, and urls is built the same way from source URLs.
			String[][] scrapped = Util.StringUtil.getDifferences(All.getEntriesAsFileNames(),
				CookieCache.getEntriesAsFileNames());
			scrapped = Util.StringUtil.getDifferences(scrapped[0],
				History.getEntriesAsFileNames());
			String[] names = scrapped[0];
			scrapped = Util.StringUtil.getDifferences(All.getEntriesAsSourceUrls(),
				CookieCache.getEntriesAsSourceUrls());
			scrapped = Util.StringUtil.getDifferences(scrapped[0],
				History.getEntriesAsSourceUrls());
			String[] urls = scrapped[0];
			// Sorting by file name lets BinarySearch find the disk entry that a cache-API entry
			// describes. A match is replaced so that it carries the URL; otherwise the API entry
			// is appended. names[i] and urls[i] are paired by position.
			Cache.Sort(new IECacheCompare());
			int index = -1;
			IECacheType cachetype;
			for (int i = 0; i < names.Length; i++) 
			{
				cachetype = new IECacheType(names[i], urls[i]);
				IECacheType tempcachetype = new IECacheType(names[i], null);
				if ((index = Cache.BinarySearch(tempcachetype, new IECacheCompare())) > -1) 
				{
						Cache[index] = cachetype;
				}
				else Cache.Add(cachetype);
			}
		}
	}

	/// <summary>
	/// A file name with an optional cache URL; equality and hashing use the file name alone.
	/// </summary>
	struct IECacheType 
	{
		private String filename;
		private String url;
		public IECacheType(String filename, String url) 
		{
			this.filename = filename;
			this.url = url;
		}

		public override bool Equals(object o) 
		{
			return this.GetHashCode() == o.GetHashCode();
		}

		public override int GetHashCode() 
		{
			return filename.GetHashCode();
		}

		public override String ToString() 
		{
			return this.filename;
		}

		public String URL 
		{
			get 
			{
				return url;
			}
			set 
			{
				this.url = value;
			}
		}

		public String FileName 
		{
			get 
			{
				return filename;
			}
			set 
			{
				this.filename = value;
			}
		}
	}

	/// <summary>
	/// Orders entries by String.CompareTo on FileName, the order that getCacheAPI sorts and
	/// searches with.
	/// </summary>
	class IECacheCompare: IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			IECacheType ax = (IECacheType) x;
			IECacheType ay = (IECacheType) y;
			return ax.FileName.CompareTo(ay.FileName);
		}

		#endregion
	}

}
