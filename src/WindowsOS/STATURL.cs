using System;
using System.Runtime.InteropServices;

namespace WindowsOS{
	/// <summary>
	/// One entry of the URL history, laid out as Windows' STATURL: the structure's size, the
	/// address and title, the last visit, update and expiry times, and the STATURL_* flags.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
	public struct STATURL {
		public uint cbSize;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pwcsUrl;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pwcsTitle;
		public FILETIME ftLastVisited;
		public FILETIME ftLastUpdated;
		public FILETIME ftExpires;
		public uint dwFlags;
	}
}
