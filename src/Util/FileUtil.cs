using System;
using System.IO;
using System.Collections.Specialized;
using System.Text;

namespace Util
{
	/// <summary>
	/// The file utility class for the task based on CyberClean
	/// </summary>
	public class FileUtil
	{
		/// <summary>
		/// garbage overwrite to write to the file
		/// </summary>
		private static string overwrite_text = "CyberClean "+
					 "1234567890 "+
					 "BelreToSoftware "+
					 "1234567890 "+
					 "CookieCrusher "+
					 "1234567890 "+
					 "BelreToSoftware "+
					 "1234567890 ";

		/// <summary>
		/// random character locations to overwrite
		/// </summary>
		private static int[] randomOverwriteIndexes = new int[]{11, 38, 63, 90}; 
		/// <summary>
		/// bleaches the file using a garbage write to make it 
		/// harder for recovery software to catch what should 
		/// be deleted
		/// </summary>
		/// <param name="path">the path to throw garbage at</param>
		/// <param name="tensOfTimes">Number of times we should overwrite the file TIMES n TIMES</param>
		public static void bleachFile(
			String path, 
			int tensOfTimes)
		{
			// Throw an exception if not a file...
			if(!File.Exists(path))
			{
				throw new System.ArgumentException("not a valid file path");
			}

			FileStream file;
			Random random;
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(overwrite_text);

			// get file length
			file = File.OpenWrite(path);
			// Seeded from the clock; two calls within the same tick write the same bytes.
			random = new Random((int)DateTime.Now.Ticks);	 
			
			long file_length = file.Length;
			// The stream is only opened to read the length; each pass reopens it for writing.
			file.Close();

			// do some overwriting
			for(int block = 0; block < tensOfTimes; block ++)
			{
				// initialize last offset to something out of the array
				int last_offset = -1;
            
				// declare these outside of the loop
				long j;
				int i, offset;

				// throw in some really random bytes real quick
				for(int a = 0; a < randomOverwriteIndexes.Length; a++)
				{
					for(int rand = 0; rand < 10; rand ++)
					{
						// Each index starts a run of 10 bytes to randomize, the digits of overwrite_text:
						// 11 to 20, 38 to 47, 63 to 72 and 90 to 99. Random.Next(255) never returns 255.
						bytes[randomOverwriteIndexes[a] + rand] = (byte) random.Next(255);
					}
				}
				
				// some heavy overwriting :O)
				for( i = 0; i < 10; i ++ )
				{
					// A new start offset is drawn each pass and must differ from the previous one,
					// so passes do not line up.
					offset = random.Next(overwrite_text.Length - 1);
					while(offset == last_offset)
					{
						offset = random.Next(overwrite_text.Length - 1);
					}
        
					file = File.OpenWrite(path);

					// write a little bit of the remaining file
					file.Write(bytes, bytes.Length - offset, 
						(int) Math.Min(file_length, offset));

					// The loop steps one pattern length from offset each time, so together with
					// the first write the pass covers up to file_length.
					for(j = offset; j < file_length; j += overwrite_text.Length)
					{
						file.Write(bytes, 0, 
							(int) Math.Min(file_length - j, bytes.Length));
					}
					file.Flush();
					file.Close();

					last_offset = offset;
				}
			}
		}

		/// <summary>
		/// Erases a file from the disk, and by providing the option to rename it, causes Windows not to be able to restore 
		/// it as easily
		/// </summary>
		/// <param name="filepath">the filename to erase</param>
		/// <param name="tensOfBleaches">How many tens of times to bleach the file</param>
		/// <param name="rename">whether to rename the file, to frick-up the recovery file</param>
		public static void bleachAndDelete(String filepath, 
			int tensOfBleaches,
			bool rename)
		{
			String newpath = filepath;
			FileUtil.bleachFile(filepath, tensOfBleaches);

			// do the moving
			if(rename)
			{
				String fileExt, fileName, path;
				int ind;
				
				// rebuild: the folder as given, with its trailing separator
				fileName = Path.GetFileName(filepath);
				path = filepath.Substring(0, filepath.Length - fileName.Length);

				// extension issues
				fileExt = String.Empty;
				ind = fileName.LastIndexOf('.');
				if(ind >=0)
				{
					fileExt = fileName.Substring(ind);
					fileName = fileName.Substring(0, ind);
				}

				// rename
				ind = 0;
				// The counter goes up until a free TLSFileRename name is found in the same folder;
				// the original extension is kept.
				while(ind != -1)
				{
					newpath = path +
						"TLSFileRename" + ind + fileExt;
					if(!File.Exists(newpath)) ind = -1;
					else ind ++;
				}

				File.Move(filepath, newpath);
			}
			// When rename is false, newpath is still the original path.
			File.Delete(newpath);
			
		}

		/// <summary>
		/// Finds all files, recursively in a directory beginning with filter
		/// </summary>
		/// <param name="path">the path to the directory</param>
		/// <param name="searchPattern">a pattern that the file must match to be returned EG: foo* *.cpp</param>
		/// <returns>the paths of the matching files</returns>
		public static StringCollection findFile(String path, String searchPattern)
		{
			StringCollection matches = new StringCollection();

			// A path that is a file is returned as is, even if it does not match searchPattern.
			if(File.Exists(path))
			{
				matches.Add(path);
			}
			else if (Directory.Exists(path))
			{
				StringCollection files = FileUtil.ProcessDirectory(path, searchPattern);
				matches.AddRange(ListUtil.listToStringArray(files));
			}

			return matches;
		}

		
		/// <summary>
		/// Process all files in the directory passed in, recurse on any directories 
		/// that are found, and process the files they contain.
		/// </summary>
		/// <param name="targetDirectory">the directory to scan</param>
		/// <param name="searchPattern">a *.blah or foo* expression</param>
		public static StringCollection ProcessDirectory(
													String targetDirectory, 
													String searchPattern) 
									  		            {
			StringCollection matches = new StringCollection();

			// Process the list of files found in the directory.
			String[] fileEntries = Directory.GetFiles(
				targetDirectory, searchPattern);

			foreach(String fileName in fileEntries)
			{
				matches.Add(fileName);
			}

			// Recurse into subdirectories of this directory.
			String[] subdirectoryEntries = 
				Directory.GetDirectories(targetDirectory);

			foreach(String subdirectory in subdirectoryEntries)
			{
				// make a new vector to hold matches at this level
				// then copy to the big event vector
				StringCollection lesser = FileUtil.ProcessDirectory(subdirectory, searchPattern);
				matches.AddRange(ListUtil.listToStringArray(lesser));

			}
			return matches;
		}

		/// <summary>
		/// Reads the text stored in a file returning it as a string
		/// </summary>
		/// <param name="filepath">path of the file to read</param>
		/// <returns>the contents of the file in string from</returns>
		public static String getFileContents(String filepath)
		{
			StreamReader sr = new StreamReader(filepath);
			StringBuilder sb = new System.Text.StringBuilder();
			String line;
			if(sr != null)
			{
				// ReadToEnd takes everything, so this loop runs at most once.
				while(sr.Peek() >= 0)
				{
					line = sr.ReadToEnd();
					sb.Append(line);
				}
				sr.Close();
			}			

			return sb.ToString();
		}

		/// <summary>
		/// Writes the array contents as lines to a file
		/// </summary>
		/// <param name="filepath">path of the file to write out to</param>
		/// <param name="contents">the contents to write to the file</param>
		/// <param name="newFile">whether to replace the previous contents of the file</param>
		public static void writeFileContents(String filepath, 
			String[] contents, 
			bool newFile)
		{
			// The second argument is append, so newFile true overwrites the file and false appends
			// to it.
			StreamWriter sw = new StreamWriter(filepath, !newFile);

			if(contents != null)
			{
				for(int i=0;i<contents.Length;i++)
				{
					sw.WriteLine(contents[i]);
				}
				sw.Flush();
			}
		
			sw.Close();
		}

		/// <summary>
		/// Writes the string contents to a file
		/// </summary>
		/// <param name="filepath">path of the file to write out to</param>
		/// <param name="contents">the contents to write to the file</param>
		/// <param name="newFile">whether to replace the previous contents of the file</param>
		public static void writeFileContents(String filepath, 
			String contents, 
			bool newFile)
		{
			StreamWriter sw = new StreamWriter(filepath, !newFile);

			if(contents != null)
			{
				sw.Write(contents);
				sw.Flush();
			}
		
			sw.Close();
		}

		/// <summary>
		/// Deletes a set of files, if they're not there it doesn't throw any errors and deletes the
		/// ones that are there, does not accept directories or subdirectories
		/// </summary>
		/// <param name="files_to_delete">An array of files to delete</param>
		/// <returns>Output status of each deletion in the same order as the given array</returns>
		public static bool[] deleteFiles(String[] files_to_delete)
		{
			bool[] status = new bool[files_to_delete.Length];

			for(int file = 0; file < files_to_delete.Length; file ++)
			{
				try
				{
					File.Delete(files_to_delete[file]);
					status[file] = true;
				}
				catch
				{
					// Errors are caught per file and recorded as false, so one failure does not
					// stop the others; File.Delete on a missing file does not throw, so it reports
					// true.
					status[file] = false;
				}
			}

			return status;
		}
	}
}
