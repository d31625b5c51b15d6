/*
 * Reads and writes cookie text files as records of nine lines: name, value, domain joined with
 * path, a flags number, expiry low and high words, creation low and high words, and a line holding
 * an asterisk. readCookies reads the lines in fixed groups of nine, while
 * readCookiesWithFlexibleFormat finds records by regular expression. writeCookies writes the same
 * layout back, so a file it writes can be read by either reader.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Util;
using Util.Date;

namespace WebBrowser.IE 
{
	public class IECookieFiles
	{
		/// <summary>
		/// In Multiline mode ^ and $ match at line boundaries, so each match is eight lines
		/// followed by an asterisk line. Each [\r\n]+ accepts any run of line breaks, including
		/// blank lines between fields.
		/// </summary>
		protected static Regex IECOOKIE_FORMAT = 
			new Regex(
			"^(.*)([\r\n]+)(.*)([\r\n]+)(.*)([\r\n]+)([0-9]*)[\r\n]+([0-9]*)[\r\n]+([0-9]*)[\r\n]+([0-9]*)[\r\n]+([0-9]*)[\r\n]+(\\*)$",
			RegexOptions.Multiline);
		
		protected static Regex SINGLE_LINE_FORMAT =
			new Regex("^(.*)$", RegexOptions.Multiline);

		protected const String SEPARATOR_LINE = "*";

		public static IECookie[] readCookies(String filepath) 
		{
			IECookie[] cookies = null;
			ArrayList cookieArrList;
			StreamReader cookieReader = new StreamReader(filepath);
			cookieArrList = new ArrayList();
			try 
			{
				// Each pass takes nine lines; once the stream is exhausted, the remaining slots
				// become empty strings.
				while (cookieReader != null && cookieReader.Peek()>-1) 
				{
					string[] cookieContent = new String[9];
					for (int index = 0; index < 9;index++) 
					{
						cookieContent[index] = (cookieReader.Peek() > -1) ? cookieReader.ReadLine() : "";
					}
				
					// A group whose ninth line is not the asterisk is dropped whole, and reading
					// carries on with the next nine lines.
					if (cookieContent[8].Equals(SEPARATOR_LINE)) 
					{
						int pathindex = cookieContent[2].IndexOf('/');
						String cookieName = cookieContent[0];
						String cookieValue = cookieContent[1];
						// The third line is split at its first slash when that slash is not the
						// first character, so "host/dir/" gives domain "host" and path "/dir/".
						// With no such slash, the whole line is the domain and the path is "/".
						String cookieDomain = ((pathindex>0)? cookieContent[2].Substring(0, pathindex) : cookieContent[2]);
						String cookiePath = ((pathindex>0)? cookieContent[2].Substring(pathindex) : "/");
						// A line that is not a number throws FormatException, which ends the whole
						// read; the reader is still closed.
						int cookieSecureValue = Convert.ToInt32(cookieContent[3]);

						//Cookies time are in 2 sets of 4 bytes (64 bits)
						uint expires_LowDateTime = Convert.ToUInt32(cookieContent[4]);
						uint expires_HighDateTime = Convert.ToUInt32(cookieContent[5]);
						uint create_LowDateTime = Convert.ToUInt32(cookieContent[6]);
						uint create_HighDateTime = Convert.ToUInt32(cookieContent[7]);
						DateTime cookieExpDate = DateUtil.convertFiletime(expires_LowDateTime, expires_HighDateTime);
						DateTime cookieCreationDate = DateUtil.convertFiletime(create_LowDateTime, create_HighDateTime);
						cookieArrList.Add(new IECookie(cookieDomain,
													 cookiePath,
													 cookieName,
													 cookieValue,
													 cookieCreationDate,
													 cookieExpDate,
													 cookieSecureValue));
					}
				}
			}
			finally 
			{
				if (cookieReader != null) 
				{
					cookieReader.Close();
				}
			}
			cookies = new IECookie[cookieArrList.Count];
			cookieArrList.CopyTo(cookies);
			return cookies;
		}

		public static IECookie[] readCookiesWithFlexibleFormat(String filepath) 
		{
			IECookie[] cookies = null;
			ArrayList cookieArrList = new ArrayList();
			String fileContents = FileUtil.getFileContents(filepath);
			MatchCollection mc = IECOOKIE_FORMAT.Matches(fileContents);
			for (int i = 0; i < mc.Count; i++)
			{
				Match m = mc[i];
				String cookiedata = m.Value;
				MatchCollection iecookieitems = SINGLE_LINE_FORMAT.Matches(cookiedata);
				String[] cookieitems = new String[8];
				for (int j = 0; j < 8; j++) 
				{
					// Trim removes the carriage return that (.*) keeps before a line feed; slots
					// past the last matched line become empty.
					cookieitems[j] = (iecookieitems.Count>j)? iecookieitems[j].Value.Trim() : "";
				}
				
				String cookieName = cookieitems[0];
				String cookieValue = cookieitems[1];
				int pathindex = cookieitems[2].IndexOf('/');
				String cookieDomain = ((pathindex>0)? cookieitems[2].Substring(0, pathindex) : cookieitems[2]);
				// Unlike readCookies, a line without a usable slash gives an empty path here.
				String cookiePath = ((pathindex>0)? cookieitems[2].Substring(cookieitems[2].IndexOf('/')) : "");
				int cookieSecureValue = Convert.ToInt32(cookieitems[3]);

				//Cookies time are in 2 sets of 4 bytes (64 bits)
				uint expires_LowDateTime = Convert.ToUInt32(cookieitems[4]);
				uint expires_HighDateTime = Convert.ToUInt32(cookieitems[5]);
				DateTime cookieExpDate = DateUtil.convertFiletime(expires_LowDateTime, expires_HighDateTime);
				uint create_LowDateTime = Convert.ToUInt32(cookieitems[6]);
				uint create_HighDateTime = Convert.ToUInt32(cookieitems[7]);
				DateTime cookieCreationDate = DateUtil.convertFiletime(create_LowDateTime, create_HighDateTime);

				Data.ClassifiedCookie cookie = new IECookie(cookieDomain,
					cookiePath,
					cookieName,
					cookieValue,
					cookieCreationDate,
					cookieExpDate,
					cookieSecureValue);

				cookieArrList.Add(cookie);

			}
			
			cookies = new IECookie[cookieArrList.Count];
			cookieArrList.CopyTo(cookies);
			return cookies;
		}

		public static void writeCookies(String filepath, Data.TLSCookie[] cookies) 
		{
			StringBuilder allCookies = new StringBuilder();
			if (cookies != null) 
			{
				for (int i = 0; i < cookies.Length; i++) 
				{
					DateTime expDate = cookies[i].getExpDate();
					DateTime createDate = cookies[i].getCreationDate();
					uint[] exptime = DateUtil.convertDatetime(expDate);
					uint[] createtime = DateUtil.convertDatetime(createDate);
					// An IECookie keeps its whole flags number. Any other cookie is written as 1
					// if secure and 0 if not, matching the low bit that IECookie reads as secure.
					int secureValue = (cookies[i] is IECookie? 
						((IECookie)cookies[i]).getSecureValue():
						(cookies[i].isSecure()? 1 : 0));
					allCookies.Append(cookies[i].getName());
					allCookies.Append('\n');
					allCookies.Append(cookies[i].getValue());
					allCookies.Append('\n');
					// Domain and path are joined into one line, the form both readers split at the
					// first slash.
					allCookies.Append(cookies[i].getDomain()+cookies[i].getPath());
					allCookies.Append('\n');
					allCookies.Append(secureValue.ToString());
					allCookies.Append('\n');
					allCookies.Append(exptime[0].ToString());
					allCookies.Append('\n');
					allCookies.Append(exptime[1].ToString());
					allCookies.Append('\n');
					allCookies.Append(createtime[0].ToString());
					allCookies.Append('\n');
					allCookies.Append(createtime[1].ToString());
					allCookies.Append('\n');
					allCookies.Append(SEPARATOR_LINE);
					allCookies.Append('\n');
				}
			}
			// A null array writes empty contents.
			FileUtil.writeFileContents(filepath, allCookies.ToString(), true);
		}

	}
}
