using System;
using Util.Text;

namespace Data{
	/// <summary>
	/// A host (cookie domain) as it stands in the filter lists. It may hold the Util.Text.Wildcard
	/// wildcards ('*', '?', '+', '#'), e.g. "*.example.com". Hosts compare without regard to case.
	/// </summary>
	public class HostName{
		/// <summary>
		/// The characters that make a host or cookie name a pattern rather than an exact text.
		/// </summary>
		public static readonly char[] WILDCARDS = new char[] {'*', '?', '+', '#'};

		private string host;
		private Wildcard pattern;

		public HostName(string host){
			this.host = (host==null)?String.Empty:host.Trim().ToLower();
			// Wildcard refuses an empty text, so an empty host matches only an empty host.
			pattern = this.host.Length>0?new Wildcard(this.host,true):null;
		}

		public string getHost(){ return host; }

		public bool hasWildcard(){
			return host.IndexOfAny(WILDCARDS)>=0;
		}

		/// <summary>
		/// Whether the given host text falls under this host. A cookie of domain "example.com"
		/// belongs to ".example.com" as well, so "*.example.com" matches "example.com" and
		/// "www.example.com" alike.
		/// </summary>
		public bool isMatch(string other){
			if(other==null) return false;
			if(pattern==null) return other.Length==0;
			return pattern.isMatch(other) || (!other.StartsWith(".") && pattern.isMatch("."+other));
		}

		public override bool Equals(object o){
			return o is HostName && ((HostName)o).host.Equals(host);
		}

		public override int GetHashCode(){
			return host.GetHashCode();
		}

		public override string ToString(){
			return host;
		}
	}
}
