using System;
using System.Text;

using Util;

namespace Data{
	/// <summary>
	/// Holder for a rating and a type.
	/// </summary>
	public class Classification{
		private CookieType type;
		private RatingLevel rating;

		public Classification(CookieType type, RatingLevel rating){
			this.type = type;
			this.rating = rating;
		}
		public CookieType getType(){ return type; }
		public RatingLevel getRating(){ return rating; }
		
		public override string ToString(){
			StringBuilder sb = new StringBuilder(type.ToString());
			// Rating is written as that many '+' signs, e.g. AD with rating 3 gives "AD+++".
			sb.Append(new String('+',(int)rating));
			return sb.ToString();
		}
		public static Classification parse(string s){
			if(s==null) throw new ArgumentNullException("s");
			
			// A string with no '+' has rating 0, as ToString writes it, e.g. "UNKNOWN".
			int loc = s.IndexOf('+');
			if(loc < 0) loc = s.Length;
			// Length counts from the first '+' to the end, so "AD+++" gives 3; values above 4 are
			// capped at 4.
			int len = s.Length-loc;
			string t = s.Substring(0,loc);
			RatingLevel r = (RatingLevel)Math.Min(len,(int)RatingLevel.CERTAIN);
			CookieType c = CookieType.UNKNOWN;
			//can't switch on strings, so we gotta do this:
			if(t.Equals(CookieType.AD.ToString())){
				c = CookieType.AD;
			}else if(t.Equals(CookieType.ECOMMERCE.ToString())){
				c = CookieType.ECOMMERCE;
			}else if(t.Equals(CookieType.SITETRACKING.ToString())){
				c = CookieType.SITETRACKING;
			}else if(t.Equals(CookieType.UNKNOWN.ToString())){
				c = CookieType.UNKNOWN;
			}else{
				throw new ArgumentException("invalid type of "+t);
			}
			return new Classification(c,r);
		}
	}
}
