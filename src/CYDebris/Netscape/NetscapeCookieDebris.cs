using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using CYCore;
using Data;
using FilterLists;
using Util;
using Util.FileClorox;

namespace CYDebris.Netscape
{
	/// <summary>
	/// The cookies of a Netscape profile, one per line of its cookies.txt: domain, whether the
	/// subdomains share it, path, secure, expiry in seconds since 1970 (UTC), name and value,
	/// separated by tabs. Lines starting with # are comments.
	/// </summary>
	public class NetscapeCookieDebris : NetscapeLineDebris, ICookieDebris
	{
		/// <summary>
		/// The start of the expiry count.
		/// </summary>
		private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Creates a new instance for a profile's cookie file.
		/// </summary>
		/// <param name="path">the path to cookies.txt</param>
		public NetscapeCookieDebris(String path) : base(path)
		{
		}

		/// <summary>
		/// The number of cookies.
		/// </summary>
		public override int Total
		{
			get { return Cookies.Length; }
		}

		/// <summary>
		/// The cookies of the file; the file has no creation dates, so each cookie takes the
		/// time the file was last written.
		/// </summary>
		public ClassifiedCookie[] Cookies
		{
			get
			{
				ArrayList cookies = new ArrayList();
				foreach(String line in readLines())
				{
					ClassifiedCookie cookie = parseCookie(line);
					if(cookie != null) cookies.Add(cookie);
				}
				return (ClassifiedCookie[]) cookies.ToArray(Type.GetType("Data.ClassifiedCookie"));
			}
		}

		public override CleanResults clean()
		{
			return clean(null, 0);
		}

		public CleanResults clean(FilterManager excludes)
		{
			return clean(excludes, 0);
		}

		/// <summary>
		/// Deletes the cookies that excludes does not characterize as ACCEPT: the file is written
		/// again with the other lines, or deleted when no cookie stays. When wipe_times > 0 the
		/// file is overwritten that many passes first.
		/// </summary>
		/// <param name="excludes">the cookies to keep, null for none</param>
		/// <param name="wipe_times">how many times the file is overwritten first</param>
		/// <returns>detailed information about the cleaning process, one entry per cookie</returns>
		public CleanResults clean(FilterManager excludes, int wipe_times)
		{
			StringCollection kept = new StringCollection();
			StringCollection names = new StringCollection();
			ArrayList actions = new ArrayList();
			int staying = 0;
			foreach(String line in readLines())
			{
				ClassifiedCookie cookie = parseCookie(line);
				if(cookie == null)
				{
					kept.Add(line);
					continue;
				}
				names.Add(cookie.Name);
				if(excludes != null && excludes.characterize(cookie.Address) == CookieAction.ACCEPT)
				{
					kept.Add(line);
					staying ++;
					actions.Add(DeleteAction.EXCLUDED);
				}
				else
				{
					actions.Add(DeleteAction.DELETED);
				}
			}

			CloroxResults wipe_results = null;
			// Only a file that loses a cookie is touched.
			if(actions.Count > staying)
			{
				try
				{
					wipe_results = rewrite(ListUtil.listToStringArray(kept), staying == 0, wipe_times, 1);
				}
				catch
				{
					for(int i = 0; i < actions.Count; i ++)
					{
						if((DeleteAction) actions[i] == DeleteAction.DELETED) actions[i] = DeleteAction.NOT_DELETED;
					}
				}
			}
			return new CleanResults(wipe_results, new DeleteResults(ListUtil.listToStringArray(names),
				(DeleteAction[]) actions.ToArray(typeof(DeleteAction))));
		}

		/// <summary>
		/// Reads one line of the file as a cookie; the leading dot of a domain shared with its
		/// subdomains is dropped, as for the other browsers' cookies.
		/// </summary>
		/// <returns>the cookie, null for a comment, an empty line or a line that is no cookie</returns>
		private ClassifiedCookie parseCookie(String line)
		{
			String[] fields = line.TrimEnd('\r', '\n').Split('\t');
			long expiry;
			if(line.StartsWith("#") || fields.Length < 6 || !long.TryParse(fields[4], out expiry)) return null;

			String domain = fields[0].StartsWith(".") ? fields[0].Substring(1) : fields[0];
			return new ClassifiedCookie(domain, fields[2], fields[5], (fields.Length > 6) ? fields[6] : String.Empty,
				File.GetLastWriteTime(path), EPOCH.AddSeconds(expiry).ToLocalTime(),
				fields[3].ToUpper().Equals("TRUE"));
		}
	}
}
