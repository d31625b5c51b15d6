using System;
using System.Text.RegularExpressions;

namespace Data{
	/// <summary>
	/// Rates how much a cookie looks like an ad, site tracking or e-commerce cookie. Each rating
	/// counts evidence: a telling word among the domain's labels counts two, a telling word in the
	/// cookie's name one. Only when one of those is found does the cookie's make-up add to it,
	/// one point each (a lasting identifier for ads and tracking; a secure or short-lived cookie
	/// for e-commerce). The count is the RatingLevel, at most CERTAIN: "ads.example.com" with a
	/// year-long identifier as its value rates AD++++.
	/// </summary>
	public class CookieRatings{
		private static readonly Regex AD_DOMAIN = new Regex(@"(^|\.)(ad|ads|adserver|adserv|adclick|banners?|doubleclick|advertising|atdmt|adtech)\d*\.", RegexOptions.IgnoreCase);
		private static readonly Regex AD_NAME = new Regex(@"^ads?(id|[_\-\d]|$)|banner|campaign|impression|click", RegexOptions.IgnoreCase);
		private static readonly Regex TRACK_DOMAIN = new Regex(@"(^|\.)(stats?|track(ing|er)?|counter|metrics|analytics|hitbox|webtrends)\d*\.", RegexOptions.IgnoreCase);
		private static readonly Regex TRACK_NAME = new Regex("^__utm|^_ga|visit|track|uid|^hits?$|counter|^stat", RegexOptions.IgnoreCase);
		private static readonly Regex SHOP_DOMAIN = new Regex(@"(^|\.)(shop|store|cart|checkout|order|secure)\d*\.", RegexOptions.IgnoreCase);
		private static readonly Regex SHOP_NAME = new Regex("cart|basket|order|checkout|shop|customer|account|login|sess", RegexOptions.IgnoreCase);
		/// <summary>
		/// A value that looks like a unique identifier: ten or more word characters with digits.
		/// </summary>
		private static readonly Regex ID_VALUE = new Regex(@"^(?=.*\d)[\w.\-]{10,}$");
		/// <summary>
		/// Days beyond which a cookie is kept long enough to follow a visitor.
		/// </summary>
		private const int LASTING_DAYS = 90;

		public static RatingLevel adRating(TLSCookie cookie){
			int n = evidence(cookie, AD_DOMAIN, AD_NAME);
			if(n > 0) n += (isLasting(cookie)?1:0) + (ID_VALUE.IsMatch(cookie.Value)?1:0);
			return toLevel(n);
		}

		public static RatingLevel siteTrackingRating(TLSCookie cookie){
			int n = evidence(cookie, TRACK_DOMAIN, TRACK_NAME);
			if(n > 0) n += (isLasting(cookie)?1:0) + (ID_VALUE.IsMatch(cookie.Value)?1:0);
			return toLevel(n);
		}

		public static RatingLevel ecommerceRating(TLSCookie cookie){
			int n = evidence(cookie, SHOP_DOMAIN, SHOP_NAME);
			if(n > 0) n += (cookie.Secure?1:0) + (isLasting(cookie)?0:1);
			return toLevel(n);
		}

		private static int evidence(TLSCookie cookie, Regex domain, Regex name){
			return (domain.IsMatch(cookie.Domain)?2:0) + (name.IsMatch(cookie.Name)?1:0);
		}

		/// <summary>
		/// Whether the cookie outlives LASTING_DAYS; a session cookie (no expiry) never does.
		/// </summary>
		private static bool isLasting(TLSCookie cookie){
			if(cookie.ExpDate==DateTime.MaxValue || cookie.ExpDate==DateTime.MinValue) return false;
			return (cookie.ExpDate - cookie.CreationDate).TotalDays > LASTING_DAYS;
		}

		private static RatingLevel toLevel(int n){
			return (RatingLevel)Math.Min(n, (int)RatingLevel.CERTAIN);
		}
	}
}
