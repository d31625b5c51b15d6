namespace Util.Text
{
	/// <summary> 
	/// WildcardOption type defining the different sets
	/// of values which can be substitute for an asterisk, '*'.
	/// </summary>
	public enum WildcardOption {
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more of any character  </summary>
		ANY,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more of only alphabetic and numeric characters </summary>
		ALPHA_NUMERIC,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more of only alphabetic characters;  the characters may be upper,
		/// lower, or mixed case </summary>
		ALPHA,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more upper case alphabetic characters </summary>
		UPPER_ALPHA,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more lower case alphabetic characters </summary>
		LOWER_ALPHA,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more numeric characters </summary>
		DIGITS,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more whitespace characters </summary>
		WHITESPACE,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more punctuation characters </summary>
		PUNCTUATION,
		
		/// <summary>  The asterisk (*) in the wildcard may be replaced by zero or
		/// more the characters specified in the character array  </summary>
		CHAR_ARRAY
	}
}
