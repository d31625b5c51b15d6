using System;
using System.IO;
using System.Text;

namespace WindowsOS.FileObserver
{
/// <summary>
/// Observes the files of a directory and reports the differences between updates.
/// </summary>
public class DirectoryObserver
{
		//-------------------------------------
		// Stores the default pattern to use =) 
	 protected static String	DEFAULT_PATTERN				= "*";
    
		//----------------------------
		// Internal Vars for the data 
	 private	String			directory_path;
	 private	String			pattern;
	 private	System.DateTime last_updated;
	 /// <summary>
	 /// Sorted file paths from the last scan, or null when the directory did not exist at that
	 /// time.
	 /// </summary>
	 private	String []		current;
    
		/// <summary>
		/// Constructs the observer with default pattern ('*')
		/// </summary>
		/// <param name="directory_path"></param>
	 public DirectoryObserver(String directory_path): 
		 this(directory_path, DirectoryObserver.DEFAULT_PATTERN ){}
		/// <summary>
		/// Constructor.  Allows specific pattern matching =)
		/// </summary>
		/// <param name="directory_path">String.  The path to the directory where we want to observe files</param>
		/// <param name="pattern">String.  The pattern to match in the directory for the files we want to observe.</param>
	 public DirectoryObserver(String directory_path, String pattern)
	 {
		//---------------
		// Copy of paths
		this.directory_path	= directory_path;
		//---------------
		// Default pattern
		this.pattern		= pattern == null ? DEFAULT_PATTERN : pattern;
		//--------------------------------
		// Acquire files in the directory
		this.current		=   Directory.Exists(this.directory_path) ? 
		                             Directory.GetFiles(this.directory_path, this.pattern) : null; 

		//-------------------------
		// We are current as of now=)
		this.last_updated      = System.DateTime.Now;
		//-----------------------
		// Keep lexicographically ordered list, we need this for fast differencing
		if(this.current != null)
			System.Array.Sort(this.current);

		
		}
	
		/// <summary>
		/// Test to determine if a directory exists.
		/// </summary>
		/// <returns>true if the directory exists, false if it does not</returns>
	 public  	bool   directoryExists()
		{
		return Directory.Exists	(this.directory_path);
	    }
	 
	 
		/// <summary>
		/// Accessor method to get the observed directory.
		/// </summary>
		/// <returns>String.  Gets the path of the directory we are observing</returns>
	 public		String 	getDirectoryPath()
	 {
		 return this.directory_path;
	 }
    
		/// <summary>
		/// Accessor method to get the time of the last update.
		/// </summary>
		/// <returns>DateTime.  The time of our last update =)</returns>
	 public		DateTime getLastUpdateTime()
		{
		return this.last_updated;
	    }
    
	 /// <summary>
	 ///  Accessor method to get the current files
	 /// </summary>
	 /// <returns>A lexicographically ordered array of Strings that are paths to the files in the directory.</returns>
	 public		String [] getCurrentFileNames()
	 {
		 return this.current;
	 }
 
		/// <summary>
		/// This is the main function to call to read any updates.  It returns a DirectoryUpdate object
		/// on every invocation 
		/// </summary>
		/// <returns>DirectoryUpdate.  An update object describing the diffferences since the last update</returns>
	 public		DirectoryUpdate update()
		{
		// The previous scan time is captured before it is overwritten, so the update reports the
		// interval between the two scans.
		System.DateTime pUpdate = this.last_updated;
		System.DateTime cUpdate;
		DirectoryUpdate temp = null;
		// copy these in case there is trouble accessing the directory - we don't want to lose the cache.
		String []		old_current = this.current;
		String []		new_current = null;
	
		cUpdate     = DateTime.Now;
		temp		= new DirectoryUpdate(pUpdate, cUpdate);

		if(Directory.Exists(this.directory_path)) 
			{
			//------------------
			// Differencing...
            //
			int     oldCount	= 0;
			int     newCount	= 0;

			// A directory that was missing at the last scan is treated as having had no files, so
			// every file now present is reported as new.
			if(old_current == null)
				old_current = new String[0];

			new_current			= Directory.GetFiles(this.directory_path, pattern); 
			// Sorted with the same ordinal comparer as the cached list, so the merge below sees
			// both in one order.
			System.Array.Sort(new_current);
			while(newCount < new_current.Length)
				{

				// Old names that sort before the current new name cannot appear later in the new
				// list, so they were removed.
				while((oldCount < old_current.Length) && (old_current[oldCount].CompareTo(new_current[newCount]) < 0))
					{
						temp.addDeleted(old_current[oldCount++]);
					}
				if(oldCount < old_current.Length )
					{
					if(old_current[oldCount].Equals(new_current[newCount]))
						{
							//-------------------
							// check the timestamps...
							
							String f_name			= new_current[newCount];
							// Only the write time is compared, so a file rewritten with an older
							// timestamp is reported as untouched.
							if( File.GetLastWriteTime(f_name).CompareTo(this.last_updated) > 0)
								{
									temp.addUpdated(new_current[newCount]);
								}
							else
								temp.addUntouched(new_current[newCount]);

							oldCount	++;
							
						}
					else 
						{
							// The old name sorts after this one, so this name was not there
							// before.
							temp.addNew(new_current[newCount] );
						}
					}
				else
					{
					// The old list is used up, so every remaining new name is new.
					temp.addNew(new_current[newCount] );
					}
				newCount	++;
				}

				//-------------------------
				// Anything left is deleted
				while(oldCount < old_current.Length)
				{
					temp.addDeleted(old_current[oldCount++]);
				}
			}
		else if(old_current != null)
		{
			//---------------------------------------

			// ALL files were just deleted... 
			for(int oldCount = 0; oldCount < current.Length; oldCount ++)
             {
				// The directory is gone, so every cached file is reported deleted and the cache
				// becomes null below.
				temp.addDeleted(current[oldCount]);
			}
		}
			
		//-------------------------------
		// update bookeeping 

		this.last_updated	   = cUpdate;
		// new_current stays null when the directory is missing, so the next update starts again
		// from an empty list.
		this.current		   = new_current;
		
        return (temp);    
	}
    
		/// <summary>
		/// Describes the observer.
		/// </summary>
		/// <returns> A string reprsentation of the object state.    </returns>
	public override String ToString()
	   {
		   StringBuilder	buffer	= new  StringBuilder();
		   buffer.Append("Directory: ");
		   buffer.Append(directory_path);
		   if(!pattern.Equals(DirectoryObserver.DEFAULT_PATTERN))
			{
				buffer.Append(" (pattern: " );
				buffer.Append(pattern).Append(')');
			}
			buffer.Append("   Last Updated: ");
			buffer.Append(last_updated);
			buffer.Append("   Number of files: ");
			// current is null when the directory did not exist at the last scan: no files.
			buffer.Append(current == null ? 0 : current.Length);
			return buffer.ToString();
       }
}
}
