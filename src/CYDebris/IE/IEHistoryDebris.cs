/*
 * Deletes Internet Explorer history. Each URL in the history cache, found under a prefix read from
 * the registry, is deleted through TempInetFiles, and the URL history store is then cleared
 * through its COM interface.
 */
using System;
using System.IO;
using CYCore;
using Microsoft.Win32;
using WindowsOS;

namespace CYDebris.IE
{
	public class IEHistoryDebris : Debris
	{
		private const String HISTORY_KEY = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\5.0\Cache\History";
		private const String HISTORY_NAME = "CachePrefix";
		
		private readonly TempInetFiles History;
		private String history_prefix = "visited:";

		public IEHistoryDebris() 
		{
			// A missing key leaves rk null, and the catch keeps the default prefix; an empty or
			// absent CachePrefix value also keeps it.
			try 
			{
				RegistryKey rk = Registry.CurrentUser.OpenSubKey(HISTORY_KEY);
				if ( rk.GetValue(HISTORY_NAME) != null && !rk.GetValue(HISTORY_NAME).ToString().Equals(""))
				{
					history_prefix = rk.GetValue(HISTORY_NAME).ToString();
				}
				rk.Close();
			}
			catch {}
			this.History = new TempInetFiles(history_prefix);
		}

		public TempInetFiles HistoryCache 
		{
			get 
			{
				return History;
			}
		}

		public String Path
		{
			get
			{
				String profPath = Environment.GetFolderPath(System.Environment.SpecialFolder.History);
				String []subDirs = Directory.GetDirectories(profPath);
				return subDirs[0];
			}
		}

		public override int Total
		{
			get
			{
				return History.getEntriesAsSourceUrls().Length;
			}
		}

		public override CleanResults clean()
		{
			String[] URLs = History.getEntriesAsSourceUrls();
			// results[i] belongs to URLs[i], so the names and actions in the DeleteResults line
			// up.
			bool [] results = TempInetFiles.deleteEntries(URLs);
			Data.DeleteAction[] Action = new Data.DeleteAction[results.Length];
			for (int i = 0; i < results.Length; i++) 
			{
				Action[i] = results[i]? 
					Data.DeleteAction.DELETED : 
					Data.DeleteAction.NOT_DELETED;
			}
			// Runs after the per-entry deletes, and its outcome is not part of the reported
			// results.
			IUrlHistoryStg2 historyStore = (IUrlHistoryStg2) new UrlHistory();
			historyStore.ClearHistory();
			DeleteResults deleteresults = new DeleteResults(URLs, Action);
			return new CleanResults(null, deleteresults);
		}
	}
}
