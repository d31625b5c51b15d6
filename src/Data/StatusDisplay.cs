namespace Data{
	/// <summary>
	/// Enumerated type for which messages to
	/// show on status displays.
	/// </summary>
	public enum StatusDisplay
	{
		/// <summary>
		/// Selects which status messages a display shows.
		/// </summary>
		SHOW_ALL,		// all messages
		SHOW_ERRORS,	// error messages only
		SHOW_UPDATES	// thread updates only
	};
}
