using System;

namespace Util.Date{
	/// <summary>
	/// Conversions between DateTime and the forms in which browsers store dates.
	/// </summary>
	public class DateUtil{
		private static readonly DateTime FILETIME_START = new DateTime(1601, 1, 1);

		/// <summary>
		/// A Windows FILETIME (100-nanosecond intervals since 1601, UTC) given as its low and high
		/// 32-bit words, as local time.
		/// </summary>
		public static DateTime convertFiletime(uint low, uint high){
			return DateTime.FromFileTimeUtc(((long)high << 32) | low).ToLocalTime();
		}

		/// <summary>
		/// The date as a Windows FILETIME split into {low, high} 32-bit words; the reverse of
		/// convertFiletime.
		/// </summary>
		public static uint[] convertDatetime(DateTime date){
			DateTime utc = (date.Kind == DateTimeKind.Local) ? date.ToUniversalTime() : date;
			long filetime = utc.Ticks - FILETIME_START.Ticks;
			return new uint[] {(uint)(filetime & 0xFFFFFFFF), (uint)(filetime >> 32)};
		}

		/// <summary>
		/// The date written as cookies give it, in Data.Constants.COOKIE_DATE_FORMAT.
		/// </summary>
		public static string toCookieFormatString(DateTime date){
			return date.ToString(Data.Constants.COOKIE_DATE_FORMAT);
		}
	}
}
