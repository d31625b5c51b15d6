/*
 * COM interop declarations for enumerating and editing the Internet Explorer URL history. The
 * history store returns an IEnumSTATURL from EnumUrls, and callers page through entries with Next.
 * Because both use InterfaceIsIUnknown, method order must match the native vtable exactly.
 */
using System;
using System.Runtime.InteropServices;

namespace WindowsOS{
	/// <summary>
	/// Enumerates the entries of the Internet Explorer URL history.
	/// </summary>
	[ComImport]
	[Guid("3C374A42-BAE4-11CF-BF7D-00AA006946EE")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IEnumSTATURL {
		/// <summary>
		/// PreserveSig hands back the raw HRESULT instead of throwing, so callers must check the
		/// value: zero means an entry was fetched, and a nonzero success code signals the end.
		/// </summary>
		[PreserveSig]
		uint Next(uint celt, out STATURL rgelt, out uint pceltFetched);
		void Skip(uint celt);
		void Reset();
		void Clone(out IEnumSTATURL ppenum);
		void SetFilter([MarshalAs(UnmanagedType.LPWStr)] string poszFilter, uint dwFlags);
	}

	/// <summary>
	/// Gives access to the Internet Explorer URL history store.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("AFA0DC11-C313-11d0-831A-00C04FD5AE38")]
	internal interface IUrlHistoryStg2 {
		/// <summary>
		/// COM interfaces in .NET cannot inherit vtable slots, so the base history-store methods
		/// are redeclared here, first and in native order.
		/// </summary>
		void AddUrl([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, [MarshalAs(UnmanagedType.LPWStr)] string pocsTitle, uint dwFlags);
		void DeleteUrl([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, uint dwFlags);
		void QueryUrl([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, uint dwFlags, ref STATURL lpSTATURL);
		void BindToObject([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, ref Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvOut);
		IEnumSTATURL EnumUrls();
		void AddUrlAndNotify([MarshalAs(UnmanagedType.LPWStr)] string pocsUrl, [MarshalAs(UnmanagedType.LPWStr)] string pocsTitle, uint dwFlags, [MarshalAs(UnmanagedType.Bool)] bool fWriteHistory, [MarshalAs(UnmanagedType.IUnknown)] object poctNotify, [MarshalAs(UnmanagedType.IUnknown)] object punkISFolder);
		/// <summary>
		/// Removes all history entries in a single call.
		/// </summary>
		void ClearHistory();
	}
}
