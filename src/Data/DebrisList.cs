namespace Data{
	/// <summary>
	/// An enumeration to hold the list of types of Debris
	/// for which the CCleaner can clean.
	/// </summary>
	public enum DebrisList{
		/// <summary>
		/// The explicit values let these members be used as stable indices.
		/// </summary>
		CACHE		= 0,
		COOKIES		= 1,
		HISTORY		= 2,
		ADDRESSES	= 3,
		
		INDEX_DAT	= 4,

		MY_DEBRIS	= 5,
		COMMAND_LINE	= 6,
		NONE		= 7
	};

}
