using System;
using System.Runtime.InteropServices;

namespace WindowsOS{
	/// <summary>
	/// Stands in for Windows' URL history COM object (CLSID_CUrlHistory), which needs COM and
	/// is absent here. Its store is the history ("visited:") entries of the URL cache that
	/// stubs/wininet stands in for; the program only clears it.
	/// </summary>
	internal class UrlHistory : IUrlHistoryStg2 {
		private const string HISTORY_PREFIX = "visited:";
		/// <summary>
		/// E_NOTIMPL, the result of the members that the program does not call.
		/// </summary>
		private const int E_NOTIMPL = unchecked((int)0x80004001);

		public void AddUrl(string pocsUrl, string pocsTitle, uint dwFlags) { throw new COMException("AddUrl", E_NOTIMPL); }
		public void DeleteUrl(string pocsUrl, uint dwFlags) { throw new COMException("DeleteUrl", E_NOTIMPL); }
		public void QueryUrl(string pocsUrl, uint dwFlags, ref STATURL lpSTATURL) { throw new COMException("QueryUrl", E_NOTIMPL); }
		public void BindToObject(string pocsUrl, ref Guid riid, out object ppvOut) { throw new COMException("BindToObject", E_NOTIMPL); }
		public IEnumSTATURL EnumUrls() { throw new COMException("EnumUrls", E_NOTIMPL); }
		public void AddUrlAndNotify(string pocsUrl, string pocsTitle, uint dwFlags, bool fWriteHistory, object poctNotify, object punkISFolder) { throw new COMException("AddUrlAndNotify", E_NOTIMPL); }

		/// <summary>
		/// Removes every history entry of the URL cache.
		/// </summary>
		public void ClearHistory() {
			TempInetFiles.deleteEntries(new TempInetFiles(HISTORY_PREFIX).getEntriesAsSourceUrls());
		}
	}
}
