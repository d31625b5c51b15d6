using Data;

namespace WebBrowser{
	/// <summary>
	/// An Enumerator with methods to retrieve which cookies
	/// exist on the system.
	/// </summary>
	public interface StoredCookies {
		/// <summary>
		/// Each call returns the current set of cookies. refresh reloads the set from disk.
		/// </summary>
		ClassifiedCookie[] getCookies();
		string getDirectoryName();
		void refresh();
		bool delete (TLSCookie cookie);
		/// <summary>
		/// The result array runs parallel to the input, with one success flag per cookie.
		/// </summary>
		bool[] delete (TLSCookie[] cookies);
		int deleteAll();
	}
}
