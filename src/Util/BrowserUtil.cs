/*
 * Finds browser data files and controls browser processes on the local machine. Netscape and
 * Mozilla files are searched for by name under two roots: the Mozilla profiles folder in roaming
 * application data and a Netscape folder under Program Files. IE cookies are taken from the system
 * Cookies folder. Processes are looked up, killed and started by name through
 * System.Diagnostics.Process.
 */
using System;
using System.Diagnostics;
using System.Collections.Specialized;

namespace Util{
/// <summary>
/// </summary>
	public class BrowserUtil{
		//Netscape
		private const string NETSCAPE_COOKIE_FILE = "cookies.txt";
		private const string NETSCAPE_PREFS_FILE = "prefs.js";
		private static string[] NETSCAPE_PROCESSES = {
																									"netscape",	"netscp6", "netscp", "mozilla"
																								};
		//IE
		private const string IE_PROCESS = "iexplore";

		/// <summary>
		/// Gets the directories where Netscape profiles may be stored
		/// </summary>
		/// <returns>Array of candidate directories</returns>
		private static string[] getNetscapeDirectory(){
			string[] dirs = new string[2];
			dirs[0] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)+"\\Mozilla\\Profiles";
			dirs[1] = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)+"\\Netscape";
			return dirs;
		}

		/// <summary>
		/// Joins the FileUtil.findFile matches for each directory, in order. A directory with a
		/// null or empty result adds nothing, so the returned array can be empty.
		/// </summary>
		public static string[] getFiles(string[] dir, string filename){
			StringCollection dirs = new StringCollection();
			for(int i=0;i<dir.Length;i++){
				StringCollection found = FileUtil.findFile(dir[i],filename);
				if(found!=null && found.Count>0) dirs.AddRange(ListUtil.listToStringArray(found));
			}
			return ListUtil.listToStringArray(dirs);
		}

		public static string[] getIECookieDirectory(){
			string[] dirs = new string[1];
			dirs[0] = Environment.GetFolderPath(Environment.SpecialFolder.Cookies);
			return dirs;
		}

		public static string[] getNetscapeCookieDirectory(){
			return getFiles(getNetscapeDirectory(),NETSCAPE_COOKIE_FILE);
		}

		public static string[] getNetscapePrefFiles(){
			return getFiles(getNetscapeDirectory(),NETSCAPE_PREFS_FILE);
		}

		public static bool isNetscapeRunning(){
			Process[] procs = getNetscapeProcesses();
			if(procs!=null && procs.Length>0){
				return true;
			}
			return false;
		}
		/// <summary>
		/// Stops at the first name in NETSCAPE_PROCESSES that has any running process and returns
		/// only those processes; when no name matches, it returns the empty array from the last
		/// lookup.
		/// </summary>
		public static Process[] getNetscapeProcesses(){
			Process[] results = null;
			for(int i=0;i<NETSCAPE_PROCESSES.Length;i++){
				results = Process.GetProcessesByName(NETSCAPE_PROCESSES[i]);
				if(results.Length>0) break;
			}
			return results;
		}
		public static bool isIERunning(){
			Process[] ie = Process.GetProcessesByName(IE_PROCESS);
			if(ie!=null && ie.Length>0){
				return true;
			}
			return false;
		}
		/// <summary>
		/// Kills only the processes of the first matching name, so while "netscape" is running, any
		/// "mozilla" processes are left alone by this call.
		/// </summary>
		public static void closeNetscape(){
			Process[] ns = getNetscapeProcesses();
			for(int i=0; i<ns.Length; i++){
				ns[i].Kill();
			}
		}
		public static void closeIE(){
			Process[] ie = Process.GetProcessesByName(IE_PROCESS);
			for(int i=0; i<ie.Length; i++){
				ie[i].Kill();
			}
		}
		public static void startIE(){
			Process.Start(IE_PROCESS);
		}
		public static void launchURL(string url){
			// Process.Start on a URL opens it with the shell's default handler; Mono's shell execute
			// never reaches xdg-open, so on Unix the opener is started directly.
			if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", url); else Process.Start(url);
		}
	}
}
