using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Util.Text {
	/// <summary> This class allows a user to match strings via the use
	/// of special wildcard strings.
	/// </summary>
	public class Wildcard {
		/// <summary> Gets the value indicating whether or not the matching
		/// should ignore case.
		/// The expression is rebuilt since its creation requires time.
		/// </summary>
		public bool IgnoreCase {
			// Reading the flag never rebuilds the expression.
			get {
				return ignoringCase;
			}
			
			set {
				// The regex is rebuilt only when the flag actually changes, so assigning the same
				// value costs nothing.
				if (ignoringCase != value) {
					ignoringCase = value;
					expression = createExpression(wildcard, fillIn, ignoringCase);
				}
			}
			
		}
		/// <summary> Gets the wildcard option represented by this wildcard.
		/// Note that they type is WildcardOption.CHAR_ARRAY
		/// if an array of charactes will be used in place of
		/// the * character. 
		/// </summary>
		public WildcardOption Wild {
			get {
				return option;
			}
			
		}
		
		/// <summary>
		/// Indexed by the WildcardOption value, so the order must follow the enum: ANY is 0 and
		/// PUNCTUATION is 7. The last entry sits at CHAR_ARRAY's position but is never selected,
		/// because that option is rejected by the constructor that reads this table.
		/// </summary>
		protected static string[] fillIns = new string[] {".", "A-Za-z0-9", "A-Za-z", "A-Z", "a-z", "0-9", " \n\f\r\t\v", punctuations, ""};
		
		public System.Text.RegularExpressions.Regex expression;
		protected const string backslashed = "\\?\\+\\(\\)\\|\\[\\]";
		protected const string punctuations = "!\"#$%&'*,-./:;<=>@\\^_`{}~\\?\\+\\(\\)\\|\\[\\]";
		protected string wildcard;
		
		protected WildcardOption option;
		protected bool ignoringCase;
		protected string fillIn;
		
		
		
		/// <summary> Constructs a Wildcard class from the wildcard string.
		/// The string may be a sequence of non-control, non-whitespace
		/// character with the special character '*' used to represent
		/// zero or more of any character.
		/// </summary>
		/// <param name="wildcard">the wildcard string
		/// </param>
		public Wildcard(System.String wildcard) : this(wildcard, WildcardOption.ANY, false) {}


		/// <summary> Constructs a Wildcard class from the wildcard string.
		/// The string may be a sequence of non-control, non-whitespace
		/// character with the special character '*' used to represent
		/// zero or more of any character.
		/// </summary>
		/// <param name="wildcard">the wildcard string
		/// </param>
		/// <param name="ignoringCase">whether or not
		/// to treat characters with different cases
		/// as equal
		/// </param>
		public Wildcard(System.String wildcard, System.Boolean ignoreCase) : this(wildcard, WildcardOption.ANY, ignoreCase) {
			
		}
		
		/// <summary> Constructs a Wildcard class from the wildcard string.
		/// The string may be a sequence of non-control, non-whitespace
		/// character with the special character '*' used to represent
		/// zero or more of any character.
		/// </summary>
		/// <param name="wildcard">the wildcard string
		/// </param>
		/// <param name="option">the wildcard option that type of characters
		/// that the asterisk (*) represents
		/// </param>
		public Wildcard(System.String wildcard, WildcardOption option) : this(wildcard, option, false) {
			
		}
		
		/// <summary> Constructs a Wildcard class from the wildcard string.
		/// The string may be a sequence of non-control, non-whitespace
		/// character with the special character '*' used to represent
		/// zero or more of any character.
		/// </summary>
		/// <param name="wildcard">the wildcard string
		/// </param>
		/// <param name="option">the wildcard option that type of characters
		/// that the asterisk (*) represents
		/// </param>
		/// <param name="ignoringCase">whether or not
		/// to treat characters with different cases
		/// as equal
		/// </param>
		public Wildcard(System.String wildcard, WildcardOption option, System.Boolean ignoreCase) {
			// Null, empty and CHAR_ARRAY are rejected before any state is set, so a failed
			// construction leaves no partial object.
			if (wildcard == null) {
				throw new System.ArgumentNullException("wildcard can not be null");
			}
			if (wildcard.Length <= 0) {
				throw new System.ArgumentException("wildcard must have a positive length");
			}
			// CHAR_ARRAY has no fixed fill-in set here and needs the char[] constructor.
			if (option == WildcardOption.CHAR_ARRAY) {
				throw new System.ArgumentException("this constructor can't take CHAR_ARRAY as its option");
			}
			// The characters "()|[]" go through StringUtil.escapeString before translation. The
			// stored wildcard is the escaped form, and getWildcard returns that form.
			this.wildcard = StringUtil.escapeString(wildcard, "()|[]");
			this.option = option;
			// For an enum, GetHashCode gives its underlying value, which here is the position in
			// fillIns. For example, DIGITS (5) selects "0-9".
			fillIn = fillIns[option.GetHashCode()];
			ignoringCase = ignoreCase;
			expression = createExpression(this.wildcard, fillIn, ignoreCase);
		}
		
		/// <summary> Constructs a Wildcard class from the wildcard string and
		/// an array of characters for which to check.
		/// The string may be a sequence of non-control, non-whitespace
		/// character with the special character '*' used to represent
		/// zero or more of any character.
		/// </summary>
		/// <param name="wildcard">the wildcard string
		/// </param>
		/// <param name="arrayOption">the set of characters which the asterisk (*)
		/// represents
		/// </param>
		public Wildcard(System.String wildcard, char[] array_option) : this(wildcard, array_option, false) {}

		/// <summary> Constructs a Wildcard class from the wildcard string.
		/// The string may be a sequence of non-control, non-whitespace
		/// character with the special character '*' used to represent
		/// zero or more of any character.
		/// </summary>
		/// <param name="wildcard">the wildcard string
		/// </param>
		/// <param name="array_option">the set of characters which the asterisk (*)
		/// represents
		/// </param>
		/// <param name="ignoreCase">wether or not to
		/// treat characters with different cases
		/// as equal
		/// </param>
		public Wildcard(System.String wildcard, char[] array_option, System.Boolean ignoreCase) {
			if (wildcard == null) {
				throw new System.ArgumentNullException("wildcard can not be null");
			}
			if (wildcard.Length <= 0) {
				throw new System.ArgumentException("wildcard must have a positive length");
			}
			if (array_option == null) {
				throw new System.ArgumentNullException("array_option can not be null");
			}
			if (array_option.Length == 0) {
				throw new System.ArgumentException("array_option must have a positive length");
			}
			this.wildcard = StringUtil.escapeString(wildcard, "()|[]");
			option = WildcardOption.CHAR_ARRAY;
			// The supplied characters become the body of a character class. "?+*()|[]" go through
			// StringUtil.escapeString first.
			fillIn = StringUtil.escapeString(new String(array_option),
					"?+*()|[]");
			ignoringCase = ignoreCase;
			expression = createExpression(this.wildcard, fillIn, ignoreCase);
		}
		
		/// <summary> Gets the wildcard string.
		/// 
		/// </summary>
		/// <returns> the wildcard string
		/// </returns>
		public System.String getWildcard() {
			return wildcard;
		}
		
		/// <summary> Matches a given string against the wildcard string supplied at
		/// instantiation.
		/// Specifically, the regular expression of '^' followed by the translation
		/// of the wildcard string is applied to the string and 
		/// the method returns true if and only if the regex matches.
		/// For details on the proper translated syntax used,
		/// as well as other useful links, please see "A Beginner's Guide
		/// to Regular Expressions" at
		/// "http://www.montanalinux.org/beginners_guide.html". 
		/// </summary>
		/// <param name="s">the string against which to test
		/// </param>
		/// <returns> wether or not the s matches the wildcard string.
		/// </returns>
		public System.Boolean isMatch(System.String s) {
			// A null input never matches and never throws.
			if (s == null) {
				return false;
			}
			return expression.IsMatch(s);
		}
		
		/// <returns> The wildcard option enumeration
		/// type representing the type of strings
		/// that the asterisk (*) wildcard will match.
		/// </returns>
		public WildcardOption getWildcardOption() {
			return option;
		}
		
          /// <summary>
          /// Translates the wildcard into an anchored regex. '*', '?' and '+' become the fill-in
          /// set followed by the same character used as a quantifier. '#' becomes exactly one
          /// fill-in character. '.' becomes a literal dot. For example, "a*.txt" with ANY gives
          /// "^a.*[.]txt$", and with DIGITS it gives "^a[0-9]*[.]txt$".
          /// </summary>
          protected Regex createExpression(string wildcard, string fillIn, bool ignoreCase) {
          StringBuilder sb = new StringBuilder();
          System.CharEnumerator chars = wildcard.GetEnumerator();
          bool nextCharEscaped = false;
          sb.Append('^');
          while (chars.MoveNext()) {
            char next = chars.Current;
            // A character after a backslash is emitted escaped, so it loses any wildcard meaning.
            if (nextCharEscaped) {
              nextCharEscaped = false;
              sb.Append(Regex.Escape(next.ToString()));
            } else  {
              switch (next) {
                case '?':
                case '+':
                case '*':
                case '#':
                  // "." is already a whole regex atom. Wrapping it in brackets would turn it into
                  // a literal dot.
                  if (!fillIn.Equals(".")) {
                    sb.Append('[');
                  }
                  sb.Append(fillIn);
                  if (!fillIn.Equals(".")) {
                    sb.Append(']');
                  }
                  // '#' stands for a single character, so no quantifier follows it.
                  if (next == '#') {
                    break;
                  }
                  sb.Append(next);
                  break;
                case '.':
                  sb.Append(@"[.]");
                  break;
                case '\\':
                  nextCharEscaped = true;
                  break;
                default:
                  sb.Append(Regex.Escape(next.ToString()));
                  break;
              }
            }
          }
          sb.Append(nextCharEscaped?@"\\$":"$");
          return new Regex(sb.ToString(), ignoreCase?RegexOptions.IgnoreCase:RegexOptions.None);
        }
	}
}
