using System;
using System.Text;
using Util.Date;

namespace WebBrowser.IE 
{
	/// <summary>
	/// An IECookie is a cookie that holds an integer representation
	/// of a string of bits.  The bits are, from most significant bit to  
	/// least significant bit: ignore, ignore, ignore, ignore, whether 
	/// cookie is created via a script, whether cookie has no flag, whether
	/// cookie is in privacy violation, and whether the cookie is a secure cookie.
	/// </summary>
	public class IECookie : Data.ClassifiedCookie
	{
		private int secure_value;
		
		public IECookie(	String domain,
			String path,
			String name,
			String cookie_value,
			DateTime creation_date,
			DateTime exp_date,
			int secure_value) 
			:
			base
			(	domain,
				path,
				name,
				cookie_value, 
				creation_date,
				exp_date,
				(secure_value%2==1)
				)
		{
			this.secure_value = secure_value;
		}
		
		public int getSecureValue()
		{
			return secure_value;
		}

		public override String ToString()
		{
			StringBuilder sbcookie = new StringBuilder();
			sbcookie.Append(name);
			sbcookie.Append('=');
			sbcookie.Append(cookie_value);
			if (!SessionOnly)
			{
				sbcookie.Append("; expires=");
				sbcookie.Append(DateUtil.toCookieFormatString(exp_date.ToUniversalTime()));
			}
			if (path.Length > 0)
			{
				sbcookie.Append("; path=");
				sbcookie.Append(path);
			}
			if (domain.Length > 0)
			{
				sbcookie.Append("; domain=");
				sbcookie.Append(domain);
			}
			// Only secure cookies get the raw flag word appended; a secure value of 9 gives ";9".
			sbcookie.Append(this.isSecure()?(';'+secure_value.ToString()):"");

			return sbcookie.ToString();
		}
	}
}
