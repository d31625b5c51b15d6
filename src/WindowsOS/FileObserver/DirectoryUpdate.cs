using System;
using System.Text;
using System.Collections.Specialized;

using Util;
namespace WindowsOS.FileObserver
{
/// <summary>
/// Describes the differences found in a directory between two updates.
/// </summary>
public class DirectoryUpdate
{
        // private Storage variables...
	private     StringCollection       updated;
	private     StringCollection       deleted;
	private     StringCollection       created; 
	/// <summary>
	/// Files whose last write time was not later than the previous scan.
	/// </summary>
	private     StringCollection       same ;		 // no time change...

	private     DateTime   start_time;
	private     DateTime   end_time; 
   
		/// <summary>
		/// Accessor method returns the array of new files.
		/// </summary>
		/// <returns>The name of new files in the directory.</returns>
	public      String []  New
	{
			// Each call builds a new array from the collection, so callers get a snapshot and
			// cannot change the stored list.
			get { return ListUtil.listToStringArray(created); }
	}

		/// <summary>
		/// Accessor method returns the array of updated files.
		/// </summary>
		/// <returns>The names of files that were updated.</returns>
	public      String []	Updated
	{
			get { return ListUtil.listToStringArray(updated); }
	}

		/// <summary>
		/// Accessor method returns the array of deleted files.
		/// </summary>
		/// <returns>The names of files that were deleted.</returns>
	public      String []  Deleted
	{
			get { return ListUtil.listToStringArray(deleted); }
	}

		/// <summary>
		/// Accessor method returns the array of untouched files.
		/// </summary>
		/// <returns>The names of files that remained unchanged...</returns>
	public      String [] Untouched
	{
			get { return ListUtil.listToStringArray(same); }
	}
    
		/// <summary>
		/// Constructor initializes data variables to reflect the time period over which the update was done.
		/// </summary>
		/// <param name="start_time">Time the update commenced.</param>
		/// <param name="end_time">Time the update ended.</param>
	public DirectoryUpdate(DateTime start_time, DateTime end_time)
   {
     // start_time is the previous scan time and end_time is when this update ran; getTimeSpan is
     // their difference.
     this.start_time = start_time;
     this.end_time   = end_time;
	 updated		 = new StringCollection();
	 deleted		 = new StringCollection();
	 created		 = new StringCollection();
	 same			 = new StringCollection();
   }
	

		/// <summary>
		/// Returns the time at the start of the update.
		/// </summary>
		/// <returns>Time of the start of the update.</returns>
	public DateTime getFromTime()
   {
     return this.start_time;
   }
    
		/// <summary>
		/// Returns the time at the end of the update.
		/// </summary>
		/// <returns>Time of the end of the update</returns>
	public DateTime getEndTime()
   {
     return this.end_time;
   }

		/// <summary>
		/// Determines the span of time covered by this update.
		/// </summary>
		/// <returns>The timespan of the update</returns>
	public TimeSpan getTimeSpan()
	{
		// The result is negative if end_time is earlier than start_time.
		return end_time.Subtract(start_time);
	}
    
		/// <summary>
		/// Gets a list of the files changed in this update
		/// </summary>
		/// <returns>An array list containing the paths of files changed</returns>
	public String [] getUpdated()
   {
     return ListUtil.listToStringArray(updated);
   }
    
		/// <summary>
		/// Gets a list of deleted files.
		/// </summary>
		/// <returns>An array of the paths for files deleted.</returns>
	public String [] getDeleted()
   {
     return ListUtil.listToStringArray(deleted);
   }
    
		/// <summary>
		/// Gets a list of new files.
		/// </summary>
		/// <returns>An array list of file paths for any new files found</returns>
	public String [] getNew()
   {
     return ListUtil.listToStringArray(created);
   }

		/// <summary>
		/// Gets a list of files that did not change.
		/// </summary>
		/// <returns>An array of the paths for files that did not change.</returns>
	public String [] getUntouched()
   {
     return ListUtil.listToStringArray(same);
   }

		/// <summary>
		/// Adds a single file name to the updated files list.
		/// </summary>
		/// <param name="s">the file name to add</param>
	public void addUpdated(String s)
   {
     // Duplicates are not checked; adding the same path twice lists it twice.
     updated.Add(s);
   }

		/// <summary>
		/// Adds a single file name to the deleted files list.
		/// </summary>
		/// <param name="s">the file name to add</param>
	public void addDeleted(String s)
   {
     deleted.Add(s);
   }

		/// <summary>
		/// Adds a single file name to the new files list.
		/// </summary>
		/// <param name="s">the file name to add</param>
	public void addNew(String s)
   {
     created.Add(s);
   }

		/// <summary>
		/// Adds a single file name to the untouched (same) files list.
		/// </summary>
		/// <param name="s">the file name to add</param>
	public void addUntouched(String s)
   {
     same.Add(s);
   }


		/// <summary>
		/// Adds an array of file names to the updated files list.
		/// </summary>
		/// <param name="s">An array of file names to add</param>
	public void addUpdated(String[] s)
   {
     // AddRange throws if s is null.
     updated.AddRange(s);
   }

		/// <summary>
		/// Adds an array of file names to the deleted files list.
		/// </summary>
		/// <param name="s">An array of file names to add</param>
	public void addDeleted(String[] s)
   {
     deleted.AddRange(s);
   }

		/// <summary>
		/// Adds an array of file names to the new files list.
		/// </summary>
		/// <param name="s">An array of file names to add</param>
	public void addNew(String[] s)
   {
     created.AddRange(s);
   }

		/// <summary>
		/// Adds an array of file names to the untouched (same) files list.
		/// </summary>
		/// <param name="s">An array of file names to add</param>
	public void addUntouched(String[] s)
   {
     same.AddRange(s);
   }

	/// <summary>
	/// Reports only the counts in each list, not the paths.
	/// </summary>
	public override String ToString()
   {
     StringBuilder  buff = new StringBuilder();
     buff.Append("TimeSpan: ");
     buff.Append(start_time);
     buff.Append("  to  ");
     buff.Append(end_time);
     buff.Append("   Updated: ");
     buff.Append(updated.Count);
     buff.Append("  Deleted: ");
     buff.Append(deleted.Count);
     buff.Append("  New: ");
     buff.Append(created.Count);
     buff.Append("  Untouched: ");
     buff.Append(same.Count);
     return buff.ToString();
   }
}
}
