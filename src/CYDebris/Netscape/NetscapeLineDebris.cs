using System;
using System.IO;
using CYCore;
using Util;
using Util.FileClorox;

namespace CYDebris.Netscape
{
	/// <summary>
	/// A text file of a Netscape profile whose debris are some of its lines; cleaning writes the
	/// file back without them.
	/// </summary>
	public abstract class NetscapeLineDebris : Debris
	{
		/// <summary>
		/// The path to the file.
		/// </summary>
		protected readonly String path;

		/// <summary>
		/// Creates a new instance for the file at path.
		/// </summary>
		/// <param name="path">the path to the file</param>
		public NetscapeLineDebris(String path)
		{
			this.path = path;
		}

		/// <summary>
		/// Reads the lines of the file, each keeping a "\r" of a Windows line end, so that
		/// joining them with "\n" gives the file back as it was.
		/// </summary>
		/// <returns>the lines, none when the file is missing</returns>
		protected String[] readLines()
		{
			if(!File.Exists(path)) return new String[0];
			return StringUtil.splitString(FileUtil.getFileContents(path), "\n");
		}

		/// <summary>
		/// Replaces the file with the lines given, or deletes it; when wipe_times > 0 the file
		/// is first overwritten that many passes.
		/// </summary>
		/// <param name="lines">the lines to keep, as readLines gave them</param>
		/// <param name="delete">whether to delete the file instead of writing the lines</param>
		/// <param name="wipe_times">how many times the file is overwritten first</param>
		/// <param name="block_size">the maximum number of files wiped at a time</param>
		/// <returns>the results of the wipe, null when there was none</returns>
		protected CloroxResults rewrite(String[] lines, bool delete, int wipe_times, int block_size)
		{
			CloroxResults wipe_results = null;
			if(wipe_times > 0)
			{
				String[] files = { path };
				wipe_results = this.wipe(ref files, wipe_times, block_size);
			}
			if(delete)
			{
				File.Delete(path);
			}
			else
			{
				FileUtil.writeFileContents(path, ArrayUtil.toString(lines, "\n"), true);
			}
			return wipe_results;
		}
	}
}
