using System;

namespace Data{
	/// <summary>
	/// A classified cookie as the program shows it: with the browser it came from and whether the
	/// filter lists keep it from cleans.
	/// </summary>
	public class CYClassifiedCookie:ClassifiedCookie{
		private bool excluded;
		private BrowserList browser;

		public CYClassifiedCookie(string domain, string path, string name, string cookie_value,
				DateTime creation_date, DateTime exp_date, bool secure, bool isExcluded,
				BrowserList browser):base(domain,path,name,cookie_value,creation_date,exp_date,secure){
			this.excluded = isExcluded;
			this.browser = browser;
		}

		/// <summary>
		/// True when the cookie is kept from cleans (its address characterizes as ACCEPT).
		/// </summary>
		public bool isExcluded{
			get{ return excluded; }
		}

		public BrowserList Browser{
			get{ return browser; }
		}
	}
}
