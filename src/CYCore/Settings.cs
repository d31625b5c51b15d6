/*
 * Wraps a Config.Configuration so that each property reads or writes one named value straight
 * through it, with nothing cached and no separate save step. Getters parse the stored text and
 * fall back to a default of their own when the value is missing or does not parse. Setters store
 * the value's ToString text. The two list properties map to whole groups of values rather than to
 * single keys. Path and setScriptKey can only be written.
 */
using System;

namespace CYCore {
	/// <summary>
	/// The program's saved settings. Every value is read from and written to the configuration
	/// at once, so a change persists without a save call.
	/// </summary>
	public class Settings {
		/// <summary>
		/// Group names for the two list properties; their entries live in these groups, apart from
		/// the plain keys the helpers read.
		/// </summary>
		private const string NETSCAPE_GROUP = "NetscapePaths";
		private const string DEBRIS_GROUP = "FileDebris";

		private readonly Config.Configuration config;

		public Settings(Config.Configuration config) {
			this.config = config;
		}

		#region read and write helpers

		/// <summary>
		/// Boolean.TryParse ignores case, so the "True" or "False" that set writes reads back; any
		/// other text, such as "1" or "yes", gives default_value.
		/// </summary>
		private bool getBool(string key, bool default_value) {
			string val = config.getValue(key);
			bool result;
			return (val != null && Boolean.TryParse(val, out result)) ? result : default_value;
		}

		/// <summary>
		/// A missing value, text such as "12abc", or a number outside the Int64 range gives
		/// default_value.
		/// </summary>
		private long getLong(string key, long default_value) {
			string val = config.getValue(key);
			long result;
			return (val != null && Int64.TryParse(val, out result)) ? result : default_value;
		}

		/// <summary>
		/// The int default is widened to long and the parsed long is cast back to int.
		/// </summary>
		private int getInt(string key, int default_value) {
			return (int)getLong(key, default_value);
		}

		/// <summary>
		/// The value is stored as its ToString text, so val must not be null.
		/// </summary>
		private void set(string key, object val) {
			config.setValue(key, val.ToString());
		}

		#endregion

		#region clean categories

		/// <summary>
		/// The five clean categories default to true, so a configuration with none of these keys
		/// cleans every category.
		/// </summary>
		public bool clearAddresses {
			get { return getBool("clearAddresses", true); }
			set { set("clearAddresses", value); }
		}

		public bool clearCache {
			get { return getBool("clearCache", true); }
			set { set("clearCache", value); }
		}

		public bool clearCookies {
			get { return getBool("clearCookies", true); }
			set { set("clearCookies", value); }
		}

		public bool clearHistory {
			get { return getBool("clearHistory", true); }
			set { set("clearHistory", value); }
		}

		public bool clearMyDebris {
			get { return getBool("clearMyDebris", true); }
			set { set("clearMyDebris", value); }
		}

		#endregion

		#region browsers and secure clean

		/// <summary>
		/// These options default to false until they are set.
		/// </summary>
		public bool disableSecureClean {
			get { return getBool("disableSecureClean", false); }
			set { set("disableSecureClean", value); }
		}

		public bool disableIE {
			get { return getBool("disableIE", false); }
			set { set("disableIE", value); }
		}

		public bool enableNetscape {
			get { return getBool("enableNetscape", false); }
			set { set("enableNetscape", value); }
		}

		public bool cleanIndexDat {
			get { return getBool("cleanIndexDat", false); }
			set { set("cleanIndexDat", value); }
		}

		public bool shellIntegrate {
			get { return getBool("shellIntegrate", false); }
			set { set("shellIntegrate", value); }
		}

		/// <summary>
		/// Number of wipe passes, kept within 1 and Data.Constants.MAX_PASSES.
		/// </summary>
		public int numOfWipes {
			// The value is clamped on both read and write, and the default is clamped too. A
			// stored 0 or -3 reads as 1, and anything above MAX_PASSES reads as MAX_PASSES.
			get { return Math.Max(1, Math.Min(Data.Constants.MAX_PASSES, getInt("numOfWipes", Data.Constants.GUIDE_PERSONAL))); }
			set { set("numOfWipes", Math.Max(1, Math.Min(Data.Constants.MAX_PASSES, value))); }
		}

		/// <summary>
		/// Profile paths (prefs.js files) of the Netscape browsers to clean; never null.
		/// </summary>
		public string[] netscapePaths {
			// The setter replaces the whole list; the order of the values that come back is set by
			// the configuration.
			get { return config.getGroupValues(NETSCAPE_GROUP); }
			set { config.setGroupValues(NETSCAPE_GROUP, value); }
		}

		/// <summary>
		/// Files and folders of My Debris; never null.
		/// </summary>
		public string[] fileDebris {
			get { return config.getGroupValues(DEBRIS_GROUP); }
			set { config.setGroupValues(DEBRIS_GROUP, value); }
		}

		#endregion

		#region start-up

		/// <summary>
		/// These start-up flags are separate keys, and nothing here keeps startManually and
		/// startWithWindows from being set at once.
		/// </summary>
		public bool startManually {
			get { return getBool("startManually", true); }
			set { set("startManually", value); }
		}

		public bool startWithWindows {
			get { return getBool("startWithWindows", false); }
			set { set("startWithWindows", value); }
		}

		public bool startWithWindowsAutoClean {
			get { return getBool("startWithWindowsAutoClean", false); }
			set { set("startWithWindowsAutoClean", value); }
		}

		public bool displayProgressScreen {
			get { return getBool("displayProgressScreen", true); }
			set { set("displayProgressScreen", value); }
		}

		/// <summary>
		/// The program's path, stored for other programs to find.
		/// </summary>
		public string Path {
			// The path string is stored as given, not through set.
			set { config.setValue("Path", value); }
		}

		/// <summary>
		/// The folder of the boot-time helper program.
		/// </summary>
		public string setScriptKey {
			// The key name comes from Data.Constants.SCRIPT_REGISTRY_KEY rather than a literal.
			set { config.setValue(Data.Constants.SCRIPT_REGISTRY_KEY, value); }
		}

		#endregion

		#region user

		public string userName {
			// A missing name reads as an empty string, never null.
			get { string val = config.getValue("userName"); return (val == null) ? String.Empty : val; }
			set { config.setValue("userName", value); }
		}

		/// <summary>
		/// Order number, license number and start date read as 0 when missing. The license number
		/// is parsed as a long so that it can exceed the int range.
		/// </summary>
		public int orderNumber {
			get { return getInt("orderNumber", 0); }
			set { set("orderNumber", value); }
		}

		public long licenseNumber {
			get { return getLong("licenseNumber", 0); }
			set { set("licenseNumber", value); }
		}

		/// <summary>
		/// The start date is kept as three separate ints, and nothing here checks that together
		/// they form a real date.
		/// </summary>
		public int startDateMonth {
			get { return getInt("startDateMonth", 0); }
			set { set("startDateMonth", value); }
		}

		public int startDateDay {
			get { return getInt("startDateDay", 0); }
			set { set("startDateDay", value); }
		}

		public int startDateYear {
			get { return getInt("startDateYear", 0); }
			set { set("startDateYear", value); }
		}

		#endregion

		#region cookie exclusion column widths (0 when unset)

		public int excludeDomainSize {
			get { return getInt("excludeDomainSize", 0); }
			set { set("excludeDomainSize", value); }
		}

		public int excludePathSize {
			get { return getInt("excludePathSize", 0); }
			set { set("excludePathSize", value); }
		}

		public int excludeNameSize {
			get { return getInt("excludeNameSize", 0); }
			set { set("excludeNameSize", value); }
		}

		public int excludeClassifySize {
			get { return getInt("excludeClassifySize", 0); }
			set { set("excludeClassifySize", value); }
		}

		public int excludeValueSize {
			get { return getInt("excludeValueSize", 0); }
			set { set("excludeValueSize", value); }
		}

		public int excludeExpSize {
			get { return getInt("excludeExpSize", 0); }
			set { set("excludeExpSize", value); }
		}

		public int excludeBrowserSize {
			get { return getInt("excludeBrowserSize", 0); }
			set { set("excludeBrowserSize", value); }
		}

		#endregion
	}
}
