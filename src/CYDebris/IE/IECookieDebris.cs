/*
 * Lists and deletes Internet Explorer cookies through an IECookiesWithFileWriting that reads the
 * Cookies folder. clean splits the current cookies into those the filter accepts, which are kept,
 * and the rest, which are deleted. With a positive wipe count, a FileClorox is attached first, and
 * its completion event stores the wipe results that are returned with the delete results.
 */
using System;
using System.Collections;
using System.IO;
using CYCore;
using Data;
using Util.Date;
using Util.FileClorox;
using WebBrowser.IE;
using WindowsOS;
using WindowsOS.FileObserver;

namespace CYDebris.IE
{
	public class IECookieDebris : Debris, ICookieDebris
	{
		private IECookiesWithFileWriting ieCookies;
		private Util.FileClorox.CloroxResults wipe_results;

		public IECookieDebris()
		{
			// Hard-drive cleanup is turned on only on NT-family platforms.
			ieCookies = new IECookiesWithFileWriting(Path, Environment.OSVersion.Platform == PlatformID.Win32NT);
		}

		public override int Total
		{
			get
			{
				return ieCookies.getCookies().Length;
			}
		}

		public Data.ClassifiedCookie[] Cookies 
		{
			get 
			{
				return ieCookies.getCookies();
			}
		}

		public TempInetFiles CookieCache 
		{
			get 
			{
				return ieCookies.CookieCache;
			}
		}

		public String Path
		{
			get
			{
				return Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
			}
		}

		public override CleanResults clean()
		{
			return clean(null,-1);
		}

		public CleanResults clean(FilterLists.FilterManager excludes)
		{
			return clean(excludes,-1);
		}

		public CleanResults clean(FilterLists.FilterManager excludes, int wipe_times) 
		{
			// Passing true makes getCookies refresh from the folder before the list is taken.
			Data.ClassifiedCookie[] cookies = ieCookies.getCookies(true);
			wipe_results = null;
			if (wipe_times > 0) 
			{
				FileClorox fclorox = new FileClorox();
				fclorox.e_BleachingCompleted += new EventHandler(e_BleachingCompleted);
				ieCookies.SetToSecurelyWipe(fclorox);
			}
			String[] cookieNames = new String[cookies.Length];
			Data.DeleteAction[] cookieAction = new Data.DeleteAction[cookies.Length];
			ArrayList cookielist = new ArrayList(cookies.Length);
			// excludedcount is the next free slot in both result arrays: excluded cookies fill the
			// front, then the delete results follow in order. With 5 cookies of which 2 are
			// accepted, slots 0 and 1 are EXCLUDED and slots 2 to 4 take the three delete
			// outcomes.
			int excludedcount = 0;
			//Find excluded cookies
			for (int i = 0; i < cookies.Length; i++)
			{
				if (excludes != null && excludes.characterize(cookies[i].Address) == Data.CookieAction.ACCEPT) 
				{
					cookieNames[excludedcount] = cookies[i].Name;
					cookieAction[excludedcount++] = DeleteAction.EXCLUDED;
				}
				else
				{
					cookielist.Add(cookies[i]);
				}
			}
			//Delete cookies
			Data.ClassifiedCookie[] cookiestodelete
				= (Data.ClassifiedCookie[]) cookielist.ToArray(Type.GetType("Data.ClassifiedCookie"));
			bool[] del_results = ieCookies.delete(cookiestodelete);
			for (int i=0; i < del_results.Length; i++) 
			{
				cookieNames[excludedcount] = cookiestodelete[i].Name;
				cookieAction[excludedcount++] = del_results[i]?
					DeleteAction.DELETED : DeleteAction.NOT_DELETED;
			}

			if (wipe_times > 0) 
			{
				// Only SecureWipe is turned off; the FileClorox stays attached to ieCookies.
				ieCookies.SecureWipe = false;
			}

			// wipe_results is cleared at the start, so a run without wiping returns none.
			return new CleanResults(wipe_results, new DeleteResults(cookieNames, cookieAction));
		}

		public void e_BleachingCompleted(Object sender, EventArgs e) 
		{
			Util.FileClorox.CloroxEventArgs cea = (Util.FileClorox.CloroxEventArgs) e;
			wipe_results = new Util.FileClorox.CloroxResults(cea.CurrentResults);
		}
		
	}
}
