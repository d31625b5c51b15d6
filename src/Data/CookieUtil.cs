using System;
using System.Globalization;
using System.Net;

namespace Data{
	/// <summary>
	/// Reads cookies written in the Set-Cookie style.
	/// </summary>
	public class CookieUtil{
		/// <summary>
		/// The name System.Net.Cookie gets for a cookie that has none, since it refuses an empty
		/// one; TLSCookie.fromDotNetCookie turns it back into an empty name.
		/// </summary>
		public const string NO_NAME = "yep_this_is_a_hack__delete_me";

		/// <summary>
		/// Expiry layouts read, in order: the one TLSCookie.ToString writes, then the usual
		/// Set-Cookie and RFC 1123 ones. All are UTC.
		/// </summary>
		private static readonly string[] DATE_FORMATS = new string[] {
			Constants.COOKIE_DATE_FORMAT, "ddd, dd-MMM-yyyy HH:mm:ss 'GMT'", "r"};

		/// <summary>
		/// Parses "name=value; expires=...; path=...; domain=...; secure". A first part without
		/// '=' is a value without a name. Without a readable expiry the cookie is session only
		/// (Discard), as a browser ignores an expiry it cannot read; other attributes are ignored.
		/// </summary>
		public static Cookie parseCookie(string s){
			if(s==null) throw new ArgumentNullException("s");
			string[] parts = s.Split(';');
			int eq = parts[0].IndexOf('=');
			string name = eq<0?NO_NAME:parts[0].Substring(0,eq).Trim();
			string value = eq<0?parts[0].Trim():parts[0].Substring(eq+1).Trim();
			Cookie c = new Cookie(name.Length==0?NO_NAME:name, value);
			c.Discard = true;
			for(int i=1;i<parts.Length;i++){
				int at = parts[i].IndexOf('=');
				string key = (at<0?parts[i]:parts[i].Substring(0,at)).Trim().ToLower();
				string val = at<0?String.Empty:parts[i].Substring(at+1).Trim();
				DateTime expires;
				if(key.Equals("secure")) c.Secure = true;
				else if(key.Equals("path")) c.Path = val;
				else if(key.Equals("domain")) c.Domain = val;
				else if(key.Equals("expires") && parseDate(val,out expires)){
					c.Expires = expires;
					c.Discard = false;
				}
			}
			return c;
		}

		/// <summary>
		/// Reads a UTC expiry in the current culture (TLSCookie.ToString writes day names in it),
		/// then the invariant one, giving local time.
		/// </summary>
		private static bool parseDate(string s, out DateTime date){
			DateTimeStyles utc = DateTimeStyles.AssumeUniversal|DateTimeStyles.AdjustToUniversal;
			if(DateTime.TryParseExact(s,DATE_FORMATS,CultureInfo.CurrentCulture,utc,out date)
					|| DateTime.TryParseExact(s,DATE_FORMATS,CultureInfo.InvariantCulture,utc,out date)){
				date = date.ToLocalTime();
				return true;
			}
			return false;
		}
	}
}
