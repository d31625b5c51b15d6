using System;
using System.Collections;
using System.IO;
using Data;
using Util;

namespace WebBrowser{
	/// <summary>
	/// A filter list kept in a text file, one cookie address a line as CookieAddress.ToString
	/// writes it.
	/// </summary>
	public class CookieAddressFile{
		private string path;

		public CookieAddressFile(string path){
			this.path = path;
		}

		/// <summary>
		/// The addresses in the file; none when the file is missing. Blank lines are skipped.
		/// </summary>
		public CookieAddress[] getCookieAddresses(){
			ArrayList addresses = new ArrayList();
			if(File.Exists(path)){
				foreach(string line in FileUtil.getFileContents(path).Split('\n')){
					if(line.Trim().Length>0) addresses.Add(CookieAddress.parse(line.Trim()));
				}
			}
			return (CookieAddress[])addresses.ToArray(typeof(CookieAddress));
		}

		/// <summary>
		/// Replaces the file's contents with the given addresses.
		/// </summary>
		public void overwrite(CookieAddress[] addresses){
			string[] lines = new string[addresses==null?0:addresses.Length];
			for(int i=0;i<lines.Length;i++) lines[i] = addresses[i].ToString();
			FileUtil.writeFileContents(path,lines,true);
		}
	}
}
