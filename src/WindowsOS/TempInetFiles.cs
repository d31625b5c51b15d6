/*
 * Lists and deletes entries of the WinINet URL cache through P/Invoke. getCacheEntries first calls
 * FindFirstUrlCacheEntry without a buffer to learn the size needed, allocates unmanaged memory,
 * then reads one entry at a time, growing the buffer when FindNextUrlCacheEntry reports a larger
 * size. It returns parallel arrays of source URLs and local file names. The static helpers
 * enumerate the whole cache and delete entries by source URL.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using Util;

namespace WindowsOS {

    public class TempInetFiles {

        /// <summary>
        /// The size argument is in bytes; on failure the call writes the size it needs back into
        /// it.
        /// </summary>
        [DllImport("wininet.dll", CharSet=CharSet.Auto, SetLastError=true)]
        protected static extern IntPtr FindFirstUrlCacheEntry(
            [MarshalAs(UnmanagedType.LPTStr)] 
            string lpszUrlSearchPattern, 
            IntPtr lpFirstCacheEntryInfo, 
            ref int lpdwFirstCacheEntryInfoBufferSize);

        [DllImport("wininet.dll", CharSet=CharSet.Auto, SetLastError=true)]
        protected static extern bool FindNextUrlCacheEntry(
            IntPtr hEnumHandle, 
            IntPtr lpNextCacheEntryInfo, 
            ref int lpdwNextCacheEntryInfoBufferSize);

        [DllImport("wininet.dll")]
        protected static extern bool FindCloseUrlCache(IntPtr hEnumHandle);

        /// <summary>
        /// No CharSet is given, so the default ANSI marshaling applies, matching the ANSI string
        /// deleteEntry passes.
        /// </summary>
        [DllImport("wininet.dll")]
        protected static extern bool DeleteUrlCacheEntry(IntPtr file);

        /// <summary>
        /// Mirrors the native entry layout so PtrToStructure can read the fixed part at the start
        /// of the buffer; its string pointers point into that same buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        protected struct INTERNET_CACHE_ENTRY_INFO 
        { 
            public Int32 dwStructSize; 
            public IntPtr lpszSourceUrlName; 
            public IntPtr lpszLocalFileName; 
            public Int32 CacheEntryType; 
            public Int32 dwUseCount; 
            public Int32 dwHitRate; 
            public Int32 dwSizeLow; 
            public Int32 dwSizeHigh; 
            public FILETIME LastModifiedTime; 
            public FILETIME ExpireTime; 
            public FILETIME LastAccessTime; 
            public FILETIME LastSyncTime; 
            public IntPtr lpHeaderInfo; 
            public Int32 dwHeaderInfoSize; 
            public IntPtr lpszFileExtension; 
            public Int32 dwExemptDelta; 
        }
        
        /// <summary>
        /// The Win32 error code for an exhausted enumeration.
        /// </summary>
        protected const int ERROR_NO_MORE_ITEMS = 259;
        /// <summary>
        /// A null pattern, as the parameterless constructor sets, enumerates every entry.
        /// </summary>
        protected string pattern;
        
        public TempInetFiles() : this(null) {}

        public TempInetFiles(string pattern) {
            this.pattern = pattern;
        }

        /// <summary>
        /// Element 0 holds source URLs and element 1 local file names, both of the same length and
        /// index-aligned.
        /// </summary>
        public string[][] getEntries() {
            return getCacheEntries();
        }
        
        /// <summary>
        /// Each call enumerates the cache again.
        /// </summary>
        public string[] getEntriesAsSourceUrls() {
            return getCacheEntries()[0];
        }
        
        public string[] getEntriesAsFileNames() {
            return getCacheEntries()[1];
        }
        
        protected string[][] getCacheEntries() {
            string[][] entries = new string[2][];
            StringCollection src_urls = new StringCollection();
            StringCollection file_names = new StringCollection();
            int bufferSize = 0;
            int lastError = 0;
            // Size probe: no buffer is passed, so only bufferSize and the last error are of use.
            FindFirstUrlCacheEntry(pattern, System.IntPtr.Zero, ref bufferSize);
            lastError = Marshal.GetLastWin32Error();
            // An empty cache skips enumeration and returns two empty arrays.
            if (lastError != ERROR_NO_MORE_ITEMS) {
                IntPtr handle;
                IntPtr hEnum;
                IntPtr buffer;

                int lastInternetError;
                INTERNET_CACHE_ENTRY_INFO entry;
                bool more;

                int size = bufferSize;
                buffer = Marshal.AllocHGlobal(size);
                handle = FindFirstUrlCacheEntry(pattern, buffer, ref bufferSize);
                hEnum = FindFirstUrlCacheEntry(pattern, buffer, ref bufferSize);
                
                do {
                    entry = (INTERNET_CACHE_ENTRY_INFO)Marshal.PtrToStructure(buffer, typeof(INTERNET_CACHE_ENTRY_INFO));
                    // The strings are copied out now because the pointers refer to the buffer the
                    // next call overwrites.
                    string source = Marshal.PtrToStringAuto(entry.lpszSourceUrlName);
                    string cache_file = Marshal.PtrToStringAuto(entry.lpszLocalFileName);
                    src_urls.Add(source);
                    // A missing local file name becomes an empty string so both arrays stay
                    // aligned.
                    file_names.Add((cache_file != null ? cache_file : string.Empty));
                    // Resets the size to the actual allocation, since every call overwrites
                    // bufferSize.
                    bufferSize = size;
                    more = FindNextUrlCacheEntry(handle, buffer, ref bufferSize);
                    lastInternetError = Marshal.GetLastWin32Error();
                    if (!more && lastInternetError == ERROR_NO_MORE_ITEMS)
                        break;
                    
                    // A larger reported size means the entry did not fit, so the buffer is grown
                    // and the same entry fetched again; ReAllocHGlobal may move the block, hence
                    // the reassignment.
                    if (!more && bufferSize > size) {
                        size = bufferSize;
                        buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)size);
                        more = FindNextUrlCacheEntry(handle, buffer, ref bufferSize);
                    }
                } while (more || Marshal.GetLastWin32Error() != ERROR_NO_MORE_ITEMS);
                FindCloseUrlCache(handle);
                FindCloseUrlCache(hEnum);
                Marshal.FreeHGlobal(buffer);
            }
            entries[0] = ListUtil.listToStringArray(src_urls);
            entries[1] = ListUtil.listToStringArray(file_names);
            return entries;
        }
        
        public static bool deleteEntry(string entry) {
            // The ANSI copy is freed whether or not the delete succeeds.
            IntPtr cacheEntry = Marshal.StringToCoTaskMemAnsi(entry);
            bool result = DeleteUrlCacheEntry(cacheEntry);
            Marshal.FreeCoTaskMem(cacheEntry);
            return result;
        }
        
        /// <summary>
        /// The results line up with the input by index; a null input gives an empty array.
        /// </summary>
        public static bool[] deleteEntries(string[] entries) {
            bool[] temp = new bool[(entries != null ? entries.Length : 0)];
            if (entries != null) {
                for (int i = 0; i < entries.Length; i++) {
                    temp[i] = deleteEntry(entries[i]);
                }
            }
            return temp;
        }
        
        /// <summary>
        /// Returns only the URLs whose deletion succeeded. A null saveEntries makes Array.IndexOf
        /// throw.
        /// </summary>
        public static string[] deleteAllEntriesExcept(string[] saveEntries) {
            StringCollection result = new StringCollection();
            string[] entries = new TempInetFiles().getEntriesAsSourceUrls();
            foreach (string entry in entries) {
                if (Array.IndexOf(saveEntries, entry) == -1) {
                    bool r = TempInetFiles.deleteEntry(entry);
                    if (r) result.Add(entry);
                }
            }
            return ListUtil.listToStringArray(result);
        }
        
        /// <summary>
        /// The individual results are discarded.
        /// </summary>
        public static void deleteAllEntries() {
            TempInetFiles tempInetFiles = new TempInetFiles();
            string[] entries = tempInetFiles.getEntriesAsSourceUrls();
            deleteEntries(entries);
        }
    }
}
