namespace Util.FileClorox{
	/// <summary>
	/// These data types are here just to make it more clear what the algorithm
	/// is doing as it executes - FYI only.
	/// </summary>
	public enum CloroxCycle{
		/// <summary>
		/// Labels only. The values describe the pass order of an overwrite: zeros, then ones, then
		/// random data.
		/// </summary>
		NONE,
		ZEROS,
		ONES,
		RANDOM,
		DONE
	}
}
