using System;

namespace Data{
	
	/// <summary>
	/// Contains a list of all possible errors for debris file deletion.
	/// ExceptionData objects contain the object which threw, the message
	/// of the exceptoin, and the name of the file as well as the type
	/// of the exception.
	/// Exceptions deriving from the ExceptionThrower class will be converted
	/// into this enumeration so that they may be passed on to Exception handlers
	/// for display.
	/// </summary>
	public enum ErrorList{
		/// <summary>
		/// Caused by insufficient file or directory permissions.
		/// If this happens, check to make sure the CCleaner operates under
		/// administrator.
		/// </summary>
		NO_PERMISSION,

		/// <summary>
		/// Some objects may attempt to delete a file which does not exist.
		/// </summary>
		INVALID_FILE,
		
		/// <summary>
		/// For future use:  this value is used to signal the end of CCleaning
		/// to the listener who has subscribed to the Clean event
		/// </summary>
		FINISH,
		
		/// <summary>
		/// Occassionaly, the file persist and their deletion cannot be forced on
		/// some devices (CD ROMS)
		/// If this happens, check to see if the device is locked
		/// by another process.
		/// </summary>
		FAILED_TO_DELETE,

		/// <summary>
		/// The item was on an exclusion list and was left in place on purpose. This is different
		/// from a failure.
		/// </summary>
		EXCLUDED,
		
		/// <summary>
		/// No Error.
		/// </summary>
		NONE
	}
}
