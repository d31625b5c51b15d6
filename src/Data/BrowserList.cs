namespace Data{
	/// <summary>
	/// An enumeration to hold the list of Browsers for which CCleaner can
	/// clean the cookie debris from an existing installation
	/// </summary>
	public enum BrowserList{

		/// <summary>
		/// Internet Explorer
		/// </summary>
		IE = 0,

                /// <summary>
                /// Netscape Navigator
                /// </summary>
		NETSCAPE =1,

		/// <summary>
		/// No Browser
		/// </summary>
		NONE = 2
	};
}
