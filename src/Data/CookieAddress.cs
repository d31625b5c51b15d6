using System;
using Util.Text;

namespace Data{
	/// <summary>
	/// A filter list entry: a host and a cookie name, either of which may hold wildcards. An empty
	/// name stands for every cookie of the host. Written as "host" or "host:name".
	/// </summary>
	public class CookieAddress{
		/// <summary>
		/// Separates host and name in ToString; a host never holds it, so parse splits at the
		/// first one and the name may hold more.
		/// </summary>
		public const char SEPARATOR = ':';

		private HostName host;
		private string name;
		private Wildcard namePattern;

		public CookieAddress(HostName host, string name){
			this.host = (host==null)?new HostName(null):host;
			this.name = (name==null)?String.Empty:name.Trim();
			// Cookie names are case sensitive.
			namePattern = this.name.Length>0?new Wildcard(this.name,false):null;
		}

		public HostName Host{
			get{ return host; }
		}
		public string Name{
			get{ return name; }
		}

		/// <summary>
		/// How narrowly this entry applies: a wildcard host for all its cookies is UNSPECIFIC, an
		/// exact host for all its cookies HOST_SPECIFIC, a named cookie with a wildcard in host or
		/// name COOKIE_SPECIFIC, an exact host and exact name SPECIFIC.
		/// </summary>
		public SpecificLevel getSpecificLevel(){
			bool wild = host.hasWildcard() || name.IndexOfAny(HostName.WILDCARDS)>=0;
			if(name.Length==0) return host.hasWildcard()?SpecificLevel.UNSPECIFIC:SpecificLevel.HOST_SPECIFIC;
			return wild?SpecificLevel.COOKIE_SPECIFIC:SpecificLevel.SPECIFIC;
		}

		/// <summary>
		/// Whether every cookie that the given address names falls under this one: its host
		/// matches this host and, where this names a cookie, its name matches this name.
		/// </summary>
		public bool matches(CookieAddress address){
			if(address==null || !host.isMatch(address.host.getHost())) return false;
			return namePattern==null || namePattern.isMatch(address.name);
		}

		/// <summary>
		/// Reads what ToString writes: "host" or "host:name".
		/// </summary>
		public static CookieAddress parse(string s){
			if(s==null) throw new ArgumentNullException("s");
			int at = s.IndexOf(SEPARATOR);
			if(at<0) return new CookieAddress(new HostName(s),String.Empty);
			return new CookieAddress(new HostName(s.Substring(0,at)),s.Substring(at+1));
		}

		public override bool Equals(object o){
			return o is CookieAddress && ((CookieAddress)o).host.Equals(host) && ((CookieAddress)o).name.Equals(name);
		}

		public override int GetHashCode(){
			return ToString().GetHashCode();
		}

		public override string ToString(){
			return name.Length==0?host.ToString():host.ToString()+SEPARATOR+name;
		}
	}
}
