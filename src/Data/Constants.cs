/*
 * Shared constant values: titles, file names appended to the startup path, command-line switches,
 * clean block sizes and interface colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Data {
    public class Constants {
        public const string PUBLIC_KEY    = "bd009e6248c28da8";
        public const string TRIAL_TITLE   = "CyberClean (30-Day Trial Version)";
        public const string TITLE         = "CyberClean";

        public const string COOKIE_DATE_FORMAT = "dddd, dd-MM-yyyy HH:mm:ss G'M'T";

        /// <summary>
        /// Sizes the browsers array and bounds every per-browser loop; slot 0 is Internet Explorer
        /// and slot 1 Netscape.
        /// </summary>
        public const int    BROWSER_QTY   = 2;
        public const string IE_DIRECTORY  = "Content.IE5";

        /// <summary>
        /// Splits the /wipe argument into the list of files to wipe.
        /// </summary>
        public const string COMMAND_LINE_DIVIDE = "|";

        /// <summary>
        /// Compared with the lowercased first argument, so it must stay lowercase to match.
        /// </summary>
        public const string AUTOCLEAN_SWITCH    = "/auto";

        public const string HELP_FILENAME = @"\cybrhelp.chm";

        /// <summary>
        /// The leading backslash is needed because it is appended directly to the startup path.
        /// </summary>
        public const string SCRIPT_FILENAME        = @"\cyscript.exe";
        public const string SCRIPT_REGISTRY_KEY    = "Script";
        public const string SCRIPT_CACHE_FILENAME  = "cache.tmp";
        public const string SCRIPT_HISTORY_FILENAME = "history.tmp";
        public const string SCRIPT_COOKIES_FILENAME = "cookies.tmp";

        public const string NETSCAPE_PREFS        = "prefs.js";

        /// <summary>
        /// Block size passed to browser cleans; file debris cleans use the smaller size below.
        /// </summary>
        public const int BLOCK_SIZE   = 100;
        public const int MYDEBRIS_BLOCK_SIZE = 25;

        public const int MAX_PASSES = 40;

        public static int SPECIFIC_SIZE = SpecificLevel.SPECIFIC.GetHashCode() + 1;

        public const int GUIDE_PERSONAL = 3;
        public const int GUIDE_COMMERCIAL = 10;
        public const int GUIDE_MILITARY = 18;
        public const int GUIDE_MAX_SECURITY = 26;

        public static Color BACKGROUND_COLOR = Color.FromArgb(224, 224, 224);
        public static Color BLUE_COLOR       = Color.FromArgb(0,0,102);
    }
}
