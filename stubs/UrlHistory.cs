using System;
using System.IO;
using System.Runtime.InteropServices;

namespace WindowsOS{
	/// <summary>
	/// Stands in for Windows' URL history COM object (CLSID_CUrlHistory), which needs COM and
	/// is absent here. Its store is the history ("visited:") entries of the URL cache that
	/// stubs/wininet stands in for, read and deleted through TempInetFiles.
	/// </summary>
	internal class UrlHistory : IUrlHistoryStg2 {
		private const string HISTORY_PREFIX = "visited:";
		/// <summary>
		/// E_FAIL and E_NOTIMPL, the results Windows gives for a missing entry and for binding.
		/// </summary>
		private const int E_FAIL = unchecked((int)0x80004005);
		private const int E_NOTIMPL = unchecked((int)0x80004001);

		/// <summary>
		/// Appends an entry to the stand-in's cache file (WININET_CACHE_FILE, else
		/// $HOME/.wininet_cache), the one write its four functions lack.
		/// </summary>
		public void AddUrl(string pocsUrl, string pocsTitle, uint dwFlags) {
			string file = Environment.GetEnvironmentVariable("WININET_CACHE_FILE");
			if (file == null || file.Length == 0)
				file = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".wininet_cache");
			File.AppendAllText(file, HISTORY_PREFIX + pocsUrl + "\t\n");
		}

		public void DeleteUrl(string pocsUrl, uint dwFlags) {
			TempInetFiles.deleteEntry(HISTORY_PREFIX + pocsUrl);
		}

		/// <summary>
		/// Fills in the address of an entry that is in the history; throws E_FAIL otherwise.
		/// </summary>
		public void QueryUrl(string pocsUrl, uint dwFlags, ref STATURL lpSTATURL) {
			if (Array.IndexOf(getUrls(), pocsUrl) < 0)
				throw new COMException(pocsUrl, E_FAIL);
			lpSTATURL.cbSize = (uint)Marshal.SizeOf(typeof(STATURL));
			lpSTATURL.pwcsUrl = pocsUrl;
		}

		public void BindToObject(string pocsUrl, ref Guid riid, out object ppvOut) {
			throw new COMException("BindToObject", E_NOTIMPL);
		}

		public IEnumSTATURL EnumUrls() {
			return new EnumSTATURL(getUrls(), 0, null);
		}

		public void AddUrlAndNotify(string pocsUrl, string pocsTitle, uint dwFlags, bool fWriteHistory, object poctNotify, object punkISFolder) {
			if (fWriteHistory) AddUrl(pocsUrl, pocsTitle, dwFlags);
		}

		/// <summary>
		/// Removes every history entry of the URL cache.
		/// </summary>
		public void ClearHistory() {
			TempInetFiles.deleteEntries(new TempInetFiles(HISTORY_PREFIX).getEntriesAsSourceUrls());
		}

		/// <summary>
		/// The history addresses, without the cache's prefix.
		/// </summary>
		private static string[] getUrls() {
			string[] urls = new TempInetFiles(HISTORY_PREFIX).getEntriesAsSourceUrls();
			for (int i = 0; i < urls.Length; i++)
				urls[i] = urls[i].Substring(HISTORY_PREFIX.Length);
			return urls;
		}

		/// <summary>
		/// Enumerates a snapshot of the history addresses, those starting with the filter only.
		/// </summary>
		private class EnumSTATURL : IEnumSTATURL {
			private readonly string[] urls;
			private int next;
			private string filter;

			public EnumSTATURL(string[] urls, int next, string filter) {
				this.urls = urls;
				this.next = next;
				this.filter = filter;
			}

			/// <summary>
			/// Returns S_OK (0) with the next entry, S_FALSE (1) at the end.
			/// </summary>
			public uint Next(uint celt, out STATURL rgelt, out uint pceltFetched) {
				rgelt = new STATURL();
				pceltFetched = 0;
				while (next < urls.Length && filter != null && !urls[next].StartsWith(filter))
					next++;
				if (next >= urls.Length || celt == 0)
					return 1;
				rgelt.cbSize = (uint)Marshal.SizeOf(typeof(STATURL));
				rgelt.pwcsUrl = urls[next++];
				pceltFetched = 1;
				return 0;
			}

			public void Skip(uint celt) {
				STATURL skipped;
				uint fetched;
				for (uint i = 0; i < celt; i++) Next(1, out skipped, out fetched);
			}

			public void Reset() {
				next = 0;
			}

			public void Clone(out IEnumSTATURL ppenum) {
				ppenum = new EnumSTATURL(urls, next, filter);
			}

			public void SetFilter(string poszFilter, uint dwFlags) {
				filter = poszFilter;
			}
		}
	}
}
