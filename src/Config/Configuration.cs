namespace Config{
/// <summary>
/// The configuration file is used to make CCleaner easy to configure
/// for those developers who want more control over their CCleaner.
/// Examples of usage:
/// conf.getValue("General.WipeWhenAttemptDelete");
/// 
/// </summary>
	public interface Configuration{

		/// <summary> gets the value of the key/value pair for a given key
		/// with no group.
		/// </summary>
		string getValue(string key);
		/// <summary> gets the value for a given key and the group to which it
		/// belongs.  The format is that of the key/value pair in a comma
		/// delimited string.
		/// ex.  Getting "General.WipeWhenDelete" will retrieve "/0" from
		/// "WipeWhenDelete, /0".  
		/// </summary>
		string getValue(string group, string key);
		
		/// <summary> sets the value for a given key and value.
		/// The format is that of the key/value pair in a comma delimited string
		/// ex.  setValue("oldKey", "newValue")
		/// will change "oldKey, oldValue" to "oldKey, newValue"
		/// Note that there is no empty space after the comma.  
		/// </summary>
		void setValue(string key, string val);
		/// <summary> sets the value for a given key and the group to which it
		/// belongs.  The format is that of the key/value pair in a comma
		/// delimited string.
		/// ex.  setValue("General", "oldKey", "newValue")
		/// will change "oldKey, oldValue" to "oldKey, newValue"
		/// Note that there is no empty space after the comma.  
		/// </summary>
		void setValue(string group, string key, string val);
		/// <summary> Allows configuration groups to have more than one
		/// key/value pair in their debris.data file listing.
		/// ex.
		/// 		[Parser]
		/// 		Regexp.*=\.swf$
		/// 		XmlPath.*=debrisDefinition[@id='Flash']
		/// 		[Config]
		/// 		TargetDirectory=%WINDIR%\System32
		/// Calling getGroupValues("Parser") will return a string array
		/// of the values of the file patterns, 
		/// and calling setGroupValues("Parser", newArray) will make the values specified
		/// in the newArray b the values (minus the key)
		/// of the
		/// key/value pairs in the group [Parser].
		/// Also note that this function ignores the old contents of the 
		/// group of configuration values.
		/// </summary>
		void setGroupValues(string group, string[] values);
		/// <summary> deletes the first key/value pair with the specified key
		/// </summary>
		void deleteValue(string key);
		/// <summary> deletes the group with the specified name
		/// </summary>
		void deleteValue(string key, string name);
		/// <summary> deletes the configuration group with the specified name
		/// </summary>
		void deleteKey(string group);
		/// <summary> Gets the config names in a give group or an empty string
		/// array if the group does not exist
		/// </summary>
		string[] getGroupNames(string group);
		/// <summary> Gets the values in a give group or an empty string
		/// array if the group does not exist
		/// </summary>
		string[] getGroupValues(string group);

	} // Configuration
} // Config
