using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;

using Util;
using Data;
using CYCore;
using CYDebris;

namespace CYDebris
{
	/// <summary>
	/// Represents a set of debris on the file system.
	/// </summary>
	public class FileDebris : Debris, IWipeable
	{
		/// <summary>
		/// The individual debris items that make up the set.
		/// </summary>
		private ArrayList file_debris;

		/// <summary>
		/// Creates a new instance of FileDebris.
		/// </summary>
        /// <param name="files">the list of paths to initally populate the object</param>
		public FileDebris(String[] files) : this()
		{
			addFiles(files);
		}

		/// <summary>
		/// Creates a new instance of FileDebris.
		/// </summary>
		public FileDebris()
		{
			// Holds FileDebrisType values, which are structs and are boxed in the ArrayList.
			file_debris = new ArrayList();
		}

        /// <summary>
        /// The number of debris blocks online.
        /// </summary>
        public override int Total
        {
            get
            {
                int count = 0;

                for(int i = 0; i < this.file_debris.Count; i ++)
                {
                    // Only the top-level entries are counted, not their children; entries that
                    // could not be read are skipped.
                    if(((FileDebrisType) this.file_debris[i]).Offline == false)
                    {
                        count ++;
                    } // end-if
                } // end-for

                return count;
            }
        }

		/// <summary>
		/// Gets the number of files in the debris set.
		/// </summary>
		public int FileCount
		{
			// Walks the whole tree on each call, so this costs a full traversal.
			get { return this.getAllFiles().Length; }
		}

		/// <summary>
		/// Gets the array of files as file debris types.
		/// </summary>
		public FileDebrisType[] ListAsFileDebrisType
		{
			get
			{
				if(this.file_debris == null) return null; // Just in case...

				ArrayList list_view = new ArrayList(this.file_debris.Count);

				// FileDebrisTypes are actually struct'ed...
				for(int i = 0; i < this.file_debris.Count; i ++)
				{
					if(((FileDebrisType) this.file_debris[i]).Offline == false)
					{
						list_view.Add(this.file_debris[i]);
					} // end-if
				} // end-for

				return (FileDebrisType[])
							list_view.ToArray(
							Type.GetType("CYDebris.FileDebrisType"));
			}
		}

		/// <summary>
		/// Gets the debris set as an array of strings.
		/// </summary>
		public String[] ListAsString
		{
			get
			{
				if(this.file_debris == null) return null;

				String[] return_files = 
					new String[this.file_debris.Count];

				for( int i = 0; i < this.file_debris.Count; i ++ )
				{
					// ToString gives the stored path, and offline entries are included here,
					// unlike ListAsFileDebrisType.
					return_files[i] = this.file_debris[i].ToString();
				}

				return (return_files);
			}
		}

		/// <summary>
		/// Adds a single file path to the debris set.
		/// </summary>
		/// <param name="file">the path to the file to add</param>
		public void addFiles(String file)
		{
			// Building a FileDebrisType reads attributes and scans directories right away, so
			// adding a folder walks its whole tree.
			this.file_debris.Add(new FileDebrisType(file));
		}

		/// <summary>
		/// Add an array of file paths to the debris set.
		/// </summary>
		/// <param name="files">the list of files to add</param>
		public void addFiles(String[] files)
		{
			for(int i = 0; i < files.Length; i ++ )
			{
				this.addFiles(files[i]);
			}

		}

		/// <summary>
		/// Removes a single file from the debris set.
		/// </summary>
		/// <param name="file">The path to the file to remove</param>
		public void removeFile(String file)
		{
			// Find the object in the list, and remove it.  This is SLOW!!!
			for(int i = 0; i < this.file_debris.Count; i++)
			{
				// Exact, case-sensitive match on the path as it was added; only the first match is
				// removed.
				if(this.file_debris[i].ToString().Equals(file))
				{
					// Remove looks up the boxed value again by equality; RemoveAt(i) would use the
					// index already found.
					this.file_debris.Remove(this.file_debris[i]);
					return;
				}
			}
		}

		/// <summary>
		/// Removes an array of files from the debris set.
		/// </summary>
		/// <param name="files">A list of file paths to remove from the set</param>
		public void RemoveFiles(String[] files)
		{
			// Remove each path in turn.
			for( int i = 0; i < files.Length; i++ )
			{
				this.removeFile(files[i]);
			}
		}

		/// <summary>
		/// Gets all the children beneath a certain file system node.
		/// </summary>
		/// <param name="path">The path to the node to start from</param>
		/// <returns>An array of file types that are found benath the starting node's path</returns>
		public FileDebrisType[] getChildren(String path)
		{
			FileDebrisType[] single = new FileDebrisType[1];
			single[0] = new FileDebrisType(path);
			// A fresh node is built, so the disk is scanned again rather than the set's own cached
			// children being used.
			return FileDebris.getAllFiles(single);
		}

		/// <summary>
		/// Get all the files in the debris set.
		/// </summary>
		/// <returns>An array of file debris types detailing each individual file</returns>
		public FileDebrisType[] getAllFiles()
		{
			return (FileDebris.getAllFiles(this.ListAsFileDebrisType));
		}

        /// <summary>
        /// Perform a clean on the  debris set.
        /// </summary>
        /// <param name="wipe_times">how many times the files should be wiped</param>
        /// <param name="block_size">the block size to use for the wiping</param>
        /// <returns>detailed information about the cleaning process</returns>
		public CleanResults clean(int wipe_times, int block_size)
		{
			// Get the size of the files that we're going to erase...
			FileDebrisType[] all = this.getAllFiles();
			StringCollection file_paths = new StringCollection();

			int i;
			FileDebrisType at;
			for(i = 0; i < all.Length; i ++)
			{
				at = all[i];
				// Only files are overwritten; directories have no content to wipe and are only
				// deleted.
				if(at.Offline == false && at.IsADirectory == false)
				{
					file_paths.Add(all[i].ToString());
				}
			}

			String[] locations = new String[file_paths.Count];
			file_paths.CopyTo(locations, 0);

			// All files are wiped before anything is deleted, and the deletion runs in the
			// getAllFiles order, children before parent.
			return ( new CleanResults(this.wipe(ref locations, wipe_times, block_size),this.delete(all)));
		}

        /// <summary>
        /// Perform a clean on the  debris set.
        /// </summary>
        /// <returns>detailed information about the cleaning process</returns>
		public override CleanResults clean()
		{
			// This overload deletes without overwriting, so the wipe results are null.
			return (new CleanResults( null,this.delete() ));
		}

		/// <summary>
		/// This method takes a node and explores it's children for their children
		/// recursively.
		/// </summary>
		/// <param name="type">The item to explore</param>
		/// <returns>An array of file debris types that includes the node and its children</returns>
		public static FileDebrisType[] getAllFiles(FileDebrisType[] type)
		{
			FileDebrisType[] children;

			// Use an array list to rebuild the data, children come before
			// their parent node.
			ArrayList collected_debris = new ArrayList();

			for(int i = 0; i < type.Length; i ++)
			{
				// We have to scan node's children if the node is a directory
				if(type[i].Children != null)
				{
					children = getAllFiles(type[i].Children);
					collected_debris.AddRange(children);
				}
				collected_debris.Add( type[i] );
			}

			return (FileDebrisType[])
							collected_debris.ToArray(
							Type.GetType("CYDebris.FileDebrisType"));
		}

        /// <summary>
        /// Performs the file system item deletion.
        /// </summary>
        /// <returns>The results of the file system item deletion in an object</returns>
		private DeleteResults delete()
		{
			return delete(this.getAllFiles());
		}

        /// <summary>
        /// Performs the deletion of a set of file debris types given.
        /// </summary>
        /// <param name="all">the file debris types to delete</param>
        /// <returns>The object containing data related to the file deletion</returns>
		private DeleteResults delete(FileDebrisType[] all)
		{
			String[] files = new String[all.Length];
			DeleteAction[] actions = new DeleteAction[files.Length];

			for(int i = 0; i < all.Length; i ++ )
			{
				files[i] = all[i].ToString();
				if(all[i].Offline)
				{
					actions[i] = DeleteAction.EXCLUDED;
				}
				else
				{
					try
					{
						if(all[i].IsADirectory)
						{
							// Directory.Delete without recursion throws on a non-empty directory,
							// which ends up as NOT_DELETED.
							Directory.Delete(files[i]);
						}
						else
						{
							File.Delete(files[i]);
						}
						actions[i] = DeleteAction.DELETED;
					}
					// An error results in errant deletion, just ignore it and move
					// on... (no security deletion error is triggered).
					catch
					{
						actions[i] = DeleteAction.NOT_DELETED;
					}
				}
			}

			return new DeleteResults(files, actions);
		}
	}

	/// <summary>
	/// Node detail to represent a file, or directory, within a file debris set.
	/// </summary>
	public struct FileDebrisType
	{
		/// <summary>
		/// The path to the file.
		/// </summary>
		private String path;
		/// <summary>
		/// A flag indicating whether the node is a directory.
		/// </summary>
		private bool directory;
		/// <summary>
		/// If the node is a directory, the children beneath it.
		/// </summary>
		private ArrayList children;
		/// <summary>
		/// A flag indicating whether the file is an unsafeclean type.
		/// </summary>
		private bool unsafe_file;
		/// <summary>
		/// A flag indicating whether the file is offline.
		/// </summary>
		private bool offline;

		/// <summary>
		/// Gets a flag indicating whether the file is a special (Read/Hidden/System) file.
		/// </summary>
		public bool UnsafeFile
		{
			get { return this.unsafe_file; }
		}

		/// <summary>
		/// Gets a flag indicating whether the file is really a directory.
		/// </summary>
		public bool IsADirectory
		{
			get { return directory; }
		}

		/// <summary>
		/// Gets a flag indicating whether the file was off-line, i.e. could not be accessed.
		/// </summary>
		public bool Offline
		{
			get { return offline; }
		}

		/// <summary>
		/// Gets the children node of the current node.
		/// </summary>
		public FileDebrisType[] Children
		{
			get 
			{
				if(children == null) return null;

				FileDebrisType[] return_children = 
					new FileDebrisType[children.Count];
				// Copies the list so callers cannot change this node's children through the array.
				children.CopyTo(return_children, 0);

				return return_children;
			}
		}

		/// <summary>
		/// Initializes a new instance of FileDebrisType.
		/// </summary>
		/// <param name="path">the path to the file</param>
		public FileDebrisType(String path)
		{
			FileAttributes attr;

			this.path = path;
				
			try
			{
				attr = File.GetAttributes(path);
				this.offline = false;
			}
			catch
			{
				this.offline = true;
				// An unreadable path is marked offline and never treated as a directory, so no
				// scan is attempted.
				attr = FileAttributes.Offline;
			}
			
			if (!this.offline && ((attr & FileAttributes.Directory) > 0))
			{
				this.directory = true;
				this.children = new ArrayList();
				// The scan recurses through every level here, so building the node reads the whole
				// subtree at once.
				String[] entries;
				try
				{
					entries = Directory.GetFileSystemEntries(path);
				}
				catch
				{
					// A folder whose listing is denied is marked offline and has no children.
					this.offline = true;
					entries = new String[0];
				}
				for(int i = 0; i < entries.Length; i++)
				{
					this.children.Add(new FileDebrisType(entries[i]));
				}
			}
			else
			{
				this.directory = false;
				children = null;
			}

			if(offline) this.unsafe_file = false;
			else this.unsafe_file=( (attr & FileAttributes.ReadOnly) > 0 ||
											(attr & FileAttributes.Hidden) > 0 ||
											(attr & FileAttributes.System) > 0 );

		}

		/// <summary>
		/// Gets a string representation of the node.
		/// </summary>
		/// <returns>the path to the file</returns>
		public override String ToString()
		{
			return this.path;
		}
	}
} //end of namespace
