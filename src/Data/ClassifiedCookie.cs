/*
 * Holds cookies and turns them into a Set-Cookie style string that also decides equality and
 * hashing; null strings given to the constructors become empty ones. Cookies arrive through
 * parseCookie, which hands a parsed .NET Cookie to fromDotNetCookie to fix up the domain, name and
 * value. classify rates a cookie as ad, site tracking or ecommerce, and ClassifiedCookie runs it
 * once during construction and keeps the result.
 */
using System;
using System.Net;
using System.Text;

using Util;

namespace Data{
	public class TLSCookie{
		protected string name;
		protected string domain;
		protected string path;
		protected string cookie_value;
		protected DateTime creation_date;
		protected DateTime exp_date;
		protected bool secure;
		/// <summary>
		/// ToString depends on this flag, so whoever sets it after construction must also recompute
		/// hashCode, as the fromDotNetCookie methods do.
		/// </summary>
		public bool SessionOnly;

		public string Name{
			get{return name;}
		}
		public string Domain{
			get{return domain;}
		}
		public string Path{
			get{return path;}
		}
		public string Value{
			get{return cookie_value;}
		}
		public DateTime CreationDate{
			get{return creation_date;}
		}
		public DateTime ExpDate{
			get{return exp_date;}
		}
		public bool Secure{
			get{return secure;}
		}
		public CookieAddress Address{
			get{ return new CookieAddress(new HostName(domain),Name);}
		}

		public TLSCookie(string domain, string path, string name, string cookie_value, DateTime creation_date, DateTime exp_date,
											 bool secure){
			this.name = (name==null)?String.Empty:name;
			this.domain = (domain==null)?String.Empty:domain;
			this.path = (path==null)?String.Empty:path;
			this.cookie_value = (cookie_value==null)?String.Empty:cookie_value;
			this.creation_date = creation_date;
			this.exp_date = exp_date;
			this.secure = secure;
			SessionOnly = false;
			// The hash is taken from ToString at construction; fromDotNetCookie takes it again
			// once it has set SessionOnly.
			this.hashCode = this.ToString().GetHashCode();
		}

		/// <summary>
		/// Builds a session-only cookie stamped with DateTime.Now by passing it to the constructor
		/// below.
		/// </summary>
		public TLSCookie(string domain, string path, string name, string cookie_value, bool secure)
			:this(domain,path,name,cookie_value,DateTime.Now,secure){
		}

		public TLSCookie(string domain, string path, string name, string cookie_value,
											DateTime creation_date, bool secure){
			this.name = (name==null)?String.Empty:name;
			this.domain = (domain==null)?String.Empty:domain;
			this.path = (path==null)?String.Empty:path;
			this.cookie_value = (cookie_value==null)?String.Empty:cookie_value;
			this.creation_date = creation_date;
			// MaxValue stands for no expiry; ToString leaves it out because SessionOnly is true.
			this.exp_date = DateTime.MaxValue;
			this.secure = secure;
			SessionOnly = true;
			this.hashCode = this.ToString().GetHashCode();
		}

		public string getName(){return name;}
		public string getDomain(){return domain;}
		public string getPath(){ return path; }
		public string getValue(){ return cookie_value; }
		public DateTime getCreationDate() { return creation_date; }
		public DateTime getExpDate() { return exp_date; }
		public bool isSecure() { return secure; }

		/// <summary>
		/// Two cookies are equal when their strings are; the hash codes are compared first.
		/// </summary>
		public override bool Equals(object o){
			//lazy hashing of strings
			return (o is TLSCookie && GetHashCode() == o.GetHashCode() && ToString().Equals(o.ToString()));
		}

		/// <summary>
		/// Cached from ToString. It is protected so that ClassifiedCookie.fromDotNetCookie can
		/// refresh it.
		/// </summary>
		protected int hashCode;
		public override int GetHashCode(){
			return hashCode;
		}

		
		/// <summary>
		/// Builds name=value, then the expiry in UTC unless the cookie is session-only, then path,
		/// domain and secure, skipping empty parts. For example, name "id", value "42",
		/// session-only, path "/", domain "shop" and not secure gives "id=42; path=/; domain=shop".
		/// </summary>
		public override string ToString(){
			StringBuilder s = new StringBuilder();
			if(name!=null && name.Length>0){
				s.Append(name);
				s.Append('=');
			}
			if(cookie_value!=null){
				s.Append(cookie_value);
			}
			if(!SessionOnly){ 
				s.Append("; expires="); 
				s.Append(exp_date.ToUniversalTime().ToString(Constants.COOKIE_DATE_FORMAT));
			}
			if(path.Length>0){
				s.Append("; path=");
				s.Append(path);
			}
			if(domain.Length>0){
				s.Append("; domain=");
				s.Append(domain);
			}
			s.Append(isSecure()?"; secure":"");
			return s.ToString();
		}

		public static TLSCookie parseCookie(string s, string default_domain){
			Cookie c = CookieUtil.parseCookie(s);
			return fromDotNetCookie(c,default_domain);
		}

		public static TLSCookie fromDotNetCookie(Cookie c, string default_domain){
			if(c==null) throw new ArgumentNullException("c");
			
			string domain;
			// A missing or empty domain falls back to default_domain; otherwise one leading dot is
			// dropped, so ".a.b" becomes "a.b".
			if(c.Domain==null || c.Domain.Length == 0) domain = default_domain;
			else domain = c.Domain.StartsWith(".")?c.Domain.Substring(1):c.Domain;
			//a cookie named CookieUtil.NO_NAME, the placeholder for no name, gets an empty name
			string name = c.Name.Equals(CookieUtil.NO_NAME)?String.Empty:c.Name;
			// Only the lowercase "%2c" is turned back into a comma. The expiry comes from
			// c.Expires but is shown only when Discard is false.
			TLSCookie tcookie = new TLSCookie(domain,c.Path,name,
				c.Value.Replace("%2c",","),c.TimeStamp,
				c.Expires,c.Secure);
			// SessionOnly changes ToString, so the hash is taken again.
			tcookie.SessionOnly = c.Discard;
			tcookie.hashCode = tcookie.ToString().GetHashCode();
			return tcookie;
		}

		/// <summary>
		/// Tries ad, then site tracking, then ecommerce, and takes a type only when its rating is
		/// strictly higher than the best so far; once a rating reaches CERTAIN the later checks are
		/// skipped. A tie keeps the earlier type, so equal ad and site tracking ratings give AD,
		/// and three UNKNOWN ratings give UNKNOWN with rating UNKNOWN.
		/// </summary>
		public static Classification classify(TLSCookie cookie){
			//variables for previous rating and type
			RatingLevel prev_rating = RatingLevel.UNKNOWN;
			CookieType type = CookieType.UNKNOWN;
			//ad
			RatingLevel ad = CookieRatings.adRating(cookie);
			if(ad> prev_rating){ prev_rating = ad; type = CookieType.AD; }
			//sitetracking
			if(prev_rating < RatingLevel.CERTAIN){
				RatingLevel site = CookieRatings.siteTrackingRating(cookie);
				if(site > prev_rating){ prev_rating = site; type = CookieType.SITETRACKING; }
			}
			//ecommerce
			if(prev_rating < RatingLevel.CERTAIN){
				RatingLevel e = CookieRatings.ecommerceRating(cookie);
				if(e > prev_rating){ prev_rating = e; type = CookieType.ECOMMERCE; }
			}

			return new Classification(type,prev_rating);
		}
	}

	public class ClassifiedCookie:TLSCookie{
		private Classification classification;

		public ClassifiedCookie (string domain, string path, string name, string cookie_value,
				DateTime creation_date, DateTime exp_date, bool secure):base(domain,path,name,
				cookie_value,creation_date,exp_date,secure){
			// Runs after the base constructor has filled the fields. Nothing recomputes it later,
			// so it does not reflect the SessionOnly value that fromDotNetCookie sets afterwards.
			classification = TLSCookie.classify(this);
		}

		public Classification getClassification() { return classification; }
		
		/// <summary>
		/// Hides the base parseCookie so that calls through ClassifiedCookie return a classified
		/// cookie; a call through TLSCookie still returns a plain TLSCookie.
		/// </summary>
		public static new ClassifiedCookie parseCookie(string s, string default_domain){
			Cookie c = CookieUtil.parseCookie(s);
			return fromDotNetCookie(c,default_domain);
		}

		public static new ClassifiedCookie fromDotNetCookie(Cookie c, string default_domain){
			if(c==null) throw new ArgumentNullException("c");
			
			string domain;
			if(c.Domain==null || c.Domain.Length == 0) domain = default_domain;
			else domain = c.Domain.StartsWith(".")?c.Domain.Substring(1):c.Domain;
			// As in the base version, the placeholder name becomes empty and "%2c" a comma.
			string name = c.Name.Equals(CookieUtil.NO_NAME)?String.Empty:c.Name;
			ClassifiedCookie ccookie = new ClassifiedCookie(domain,c.Path,name,
				c.Value.Replace("%2c",","),c.TimeStamp,c.Expires,c.Secure);
			ccookie.SessionOnly = c.Discard;
			ccookie.hashCode = ccookie.ToString().GetHashCode();
			return ccookie;
		}
	}
}
