/*
 * Static helpers for finding, splitting, quoting, escaping and comparing strings and string
 * arrays. The quote-aware searches (unquotedIndexPositions, unquotedIndex, unquotedIndexOfAny)
 * skip text between matching quote characters. The set-like helpers sort copies of their inputs
 * and walk them in step. convertStringToInt supplies the name sum for User's license code.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;

namespace Util {
    
    public class StringUtil {
        public StringUtil() {}
        public static int[] indexPositions(string s, string find)
            { return indexPositions(s, find, false); }
            
        public static int[] indexPositions(string s, string find, bool allowOverlap)
            { return indexPositions(s, 0, find, allowOverlap); }
            
        /// <summary>
        /// Results are ascending start indices of find in s from start. With allowOverlap a match
        /// may start inside the previous one: "aaaa" and "aa" give 0,1,2 with overlap and 0,2
        /// without.
        /// </summary>
        public static int[] indexPositions(string s, int start, string find, bool allowOverlap) {
            int[] indices, temp;
            int numReturn = 0;
            int lastIndex = 0;
            if (s == null) throw new ArgumentNullException("s");
            if (find == null) throw new ArgumentNullException("find");
            if (find.Equals(string.Empty))
                throw new ArgumentException("find can't be the empty string", "find");
            // start equal to s.Length is allowed and yields an empty array.
            if (start > s.Length)
                throw new ArgumentException("start position must be less than the string length", "start");
            if (start < 0)
                throw new ArgumentException("start position can't be negative, stupid", "start");
            
            // Upper bound on match count: one per position with overlap, otherwise the remaining
            // length divided by the length of find.
            temp = new int[(allowOverlap ? s.Length - start : (s.Length - start) / find.Length)];
            lastIndex = s.IndexOf(find, start);
            // lastIndex is advanced by 1 or by the length of find before the next IndexOf, which
            // is what makes matches overlap or not.
            for (int i = 0; lastIndex >= 0 && lastIndex < s.Length && i < temp.Length; lastIndex = s.IndexOf(find, lastIndex), i++) {
                temp[numReturn++] = lastIndex;
                lastIndex += (allowOverlap ? 1 : find.Length);
            }
            // Copies only the filled part of the oversized buffer.
            indices = new int[numReturn];
            Array.Copy(temp, 0, indices, 0, numReturn);
            return indices;
        }

        /// <summary>
        /// Walks s left to right alongside the sorted match positions, counting a match when index
        /// reaches it. When a quote character starts a quoted run, index jumps past its closing
        /// quote (or to the end if none) and every position passed is marked removed. Example:
        /// a,"b,c",d with token "," gives positions 1,4,7 and returns 1,7.
        /// </summary>
        public static int[] unquotedIndexPositions(string s, int start, string token, bool ignoreDoubleQuote, bool ignoreSingleQuote, bool allowEscapedQuotes, bool allowOverlap) {
            int[] positions = indexPositions(s, start, token, allowOverlap);
            if (positions.Length > 0) {
                if (ignoreDoubleQuote || ignoreSingleQuote) {
                    bool[] remove_index = new bool[positions.Length];
                    remove_index.Initialize();
                    int goodpos_count = 0;
                    int index = 0, cur_position = 0;
                    while (index < s.Length && cur_position < positions.Length) {
                        if (index == positions[cur_position]) {
                            goodpos_count++;
                            cur_position++;
                            index += token.Length;
                            // With overlap, matches starting inside the token just accepted are
                            // accepted too, each pushing index to its own end.
                            if (allowOverlap) {
                                while (cur_position < positions.Length && positions[cur_position] < index) {
                                    index = positions[cur_position] + token.Length;
                                    goodpos_count++;
                                    cur_position++;
                                }
                            }
                        }
                        else {
                            char c = s[index];
                            bool check_quote = false;
                            char quote_char = '\0';
                            if (ignoreDoubleQuote && c == '"') {
                                check_quote = true;
                                quote_char = '"';
                            }
                            else if (ignoreSingleQuote && c == '\'') {
                                check_quote = true;
                                quote_char = '\'';
                            }
                            if (check_quote) {
                                // With allowEscapedQuotes, a quote preceded by a backslash is an
                                // ordinary character and does not open a run.
                                if (!allowEscapedQuotes || index == 0 || s[index - 1] != '\\') {
                                    int close_quote = s.IndexOf(quote_char, index + 1);
                                    // Escaped closing quotes are skipped; close_quote is at least
                                    // index + 1, so the look-back stays in range.
                                    while (close_quote != -1 && allowEscapedQuotes && s[close_quote - 1] == '\\') {
                                        close_quote = s.IndexOf(quote_char, close_quote + 1);
                                    }
                                    index = (close_quote == -1 ? s.Length : close_quote + 1);
                                    while (cur_position < positions.Length && positions[cur_position] < index) {
                                        remove_index[cur_position] = true;
                                        cur_position++;
                                    }
                                }
                                else {
                                    index++;
                                }
                            }
                            else
                                index++;
                        }
                    }
                    // The array is rebuilt only when some position was marked removed.
                    if (goodpos_count != positions.Length) {
                        int[] goodpositions = new int[goodpos_count];
                        cur_position = 0;
                        for (int i = 0; i < remove_index.Length; i++) {
                            if (!remove_index[i])
                                goodpositions[cur_position++] = positions[i];
                        }
                        positions = goodpositions;
                    }
                }
            }
            return positions;
        }
    
        /// <summary>
        /// Only these four characters count as white space in the methods below.
        /// </summary>
        public static char[] WHITE_SPACE = new char[] {' ', '\t', '\n', '\r'};
    
        /// <summary>
        /// Each white-space character becomes one replacement, or each run becomes one when
        /// filter_adjacent is set: "  a \t b " with '_' gives "__a___b_" or "_a_b_". Leading and
        /// trailing runs are measured by trimming and then added back.
        /// </summary>
        public static string replaceWhiteSpace(string s, bool filter_adjacent, char replacement) {
            StringBuilder sb = new StringBuilder();
            int leading = 0;
            int trailing = 0;
            string[] tokens;
            // Starts true so no separator is written before the first token.
            bool prev_empty = true;
            s = (s == null ? string.Empty : s);
            string temp;
            temp = s.TrimStart(WHITE_SPACE);
            leading = s.Length - temp.Length;
            s = temp.TrimEnd(WHITE_SPACE);
            trailing = temp.Length - s.Length;
            // Split on an empty string would return one empty token, which would add a stray
            // replacement when filter_adjacent is false.
            tokens = s.Length > 0 ? s.Split(StringUtil.WHITE_SPACE) : new string[0];
            if (leading > 0)
                sb.Append(new string(replacement, filter_adjacent ? 1 : leading));
            for (int i = 0; i < tokens.Length; i++) {
                // Split yields an empty token for each white-space character after the first in a
                // run; the first empty token also writes the separator that a non-empty token
                // would have written.
                if (tokens[i].Equals(string.Empty)) {
                    if (!prev_empty) {
                        sb.Append(replacement);
                        prev_empty = true;
                    }
                    if (!filter_adjacent)
                        sb.Append(replacement);
                }
                else {
                    if (!prev_empty)
                        sb.Append(replacement);
                    sb.Append(tokens[i]);
                    prev_empty = false;
                }
            }
            if (trailing > 0)
                sb.Append(new string(replacement, filter_adjacent ? 1 : trailing));
            
            return sb.ToString();
        }
        
        public static int getMaxLength(string[] s) {
            int pos = getLongestString(s);
            if (pos < 0) return -1;
            return s[pos].Length;
        }
        
        /// <summary>
        /// Returns -1 for a null or empty array; on equal lengths the earliest index wins because
        /// the comparison is strict.
        /// </summary>
        public static int getLongestString(string[] s) {
            int pos = -1;
            if (s != null && s.Length > 0) {
                pos = 0;
                for (int i = 1; i < s.Length; i++) {
                    if (s[pos].Length < s[i].Length)
                        pos = i;
                }
            }
            return pos;
        }
        
        /// <summary>
        /// Keeps the first occurrence of each string in input order; a null array gives an empty
        /// one. Each IndexOf is a linear scan.
        /// </summary>
        public static string[] filterOutDuplicates(string[] s) {
            StringCollection sc = new StringCollection();
            string[] strs = null;

            if (s != null) {
                for (int i = 0; i < s.Length; i++) {
                    string str = s[i];
                    if (sc.IndexOf(str) < 0)
                        sc.Add(str);
                }
            }
            strs = new string[sc.Count];
            sc.CopyTo(strs, 0);
            return strs;
        }
        
        /// <summary>
        /// A null array gives an empty one; the new array is always a separate array object.
        /// </summary>
        public static string[] clone(string[] s, bool contents_too) {
            string[] clone = new string[(s != null ? s.Length : 0)];
            if (s != null) {
                for (int i = 0; i < s.Length; i++) {
                    string str = contents_too ? (string)s[i].Clone() : s[i];
                    clone[i] = str;
                }
            }
            return clone;
        }
        
        public static string[] getIntersection (string[] s1, string[] s2) {
            return getIntersection(s1, s2, false);
        }
            
        /// <summary>
        /// Both arrays are sorted copies, and each element of test1 is searched in test2 from i
        /// onward, with i moving past each hit, so an element of test2 matches at most once.
        /// {a,a,b} and {a,b,b} give a,b; {a,a} and {a,a} give a,a, or a alone when filtering. A
        /// null array makes the ArrayList constructor throw.
        /// </summary>
        public static string[] getIntersection(string[] s1, string[] s2, bool filter_duplicates) {
            StringCollection results = new StringCollection();
            ArrayList test1 = new ArrayList(s1);
            ArrayList test2 = new ArrayList(s2);
            
            test1.Sort();
            test2.Sort();
            
            for (int i = 0, j = 0; i < test2.Count && j < test1.Count; j++) {
                string cur_test1 = (string)test1[j];
                int index = test2.IndexOf(cur_test1, i);
                if (index >= 0) {
                    i = index + 1;
                    if (!filter_duplicates || results.Count == 0 || !results[results.Count - 1].Equals(cur_test1))
                        results.Add( cur_test1 );
                }
            }
            return ListUtil.listToStringArray(results);
        }
        
        public static string[][] getDifferences(string[] s0, string[] s1) {
            return getDifferences(s0, s1, false);
        }
        
        /// <summary>
        /// Returns two sorted arrays: element 0 holds what is in s0 but not s1, element 1 what is
        /// in s1 but not s0, counting duplicates by multiplicity. {a,b,c} against {b,d} gives {a,c}
        /// and {d}. When both are null the last branch gives two empty arrays.
        /// </summary>
        public static string[][] getDifferences(string[] s0, string[] s1, bool filter_duplicates) {
            string[][] diffs = new string[2][];
            StringCollection[] removes_n_adds = new StringCollection[2];
            removes_n_adds[0] = new StringCollection();
            removes_n_adds[1] = new StringCollection();
            
            if (s0 != null && s1 != null) {
                ArrayList list0 = new ArrayList(s0);
                ArrayList list1 = new ArrayList(s1);
                list0.Sort();
                list1.Sort();
                int i,j=0;
                for (i = 0; i < list0.Count; i++) {
                    string s = (string)list0[i];
                    if (j < list1.Count) {
                        // Items of list1 between j and the match sort before the current item and
                        // do not occur in list0 at that point, so they are additions.
                        int m = list1.IndexOf(s, j);
                        if (m >= 0) {
                            for (; j < m; j++) {
                                string add = (string)list1[j];
                                if (!filter_duplicates || j == 0 || !add.Equals((string)list1[j-1]))
                                    removes_n_adds[1].Add(add);
                            }
                            // Steps past the matched item so it pairs with one item of list0 only.
                            j++;
                        }
                        else if (!filter_duplicates || i == 0 || !s.Equals((string)list0[i-1]))
                            removes_n_adds[0].Add(s);
                    }
                    else if (!filter_duplicates || i == 0 || !s.Equals((string)list0[i-1]))
                        removes_n_adds[0].Add(s);
                }
                // Whatever remains in list1 after list0 is exhausted was never matched, so it is
                // all additions.
                for (; j < list1.Count; j++) {
                    string add = (string)list1[j];

                    if (!filter_duplicates || j == 0 || !add.Equals((string)list1[j-1]))
                        removes_n_adds[1].Add(add);
                }
                diffs[0] = ListUtil.listToStringArray(removes_n_adds[0]);
                diffs[1] = ListUtil.listToStringArray(removes_n_adds[1]);
            }
            else if (s0 != null) {
                diffs[0] = filter_duplicates ? filterOutDuplicates(s0) : clone(s0, false); 
                diffs[1] = new string[0];
            }
            else {
                diffs[0] = new string[0];
                diffs[1] = filter_duplicates ? filterOutDuplicates(s1) : clone(s1, false);
            }
            
            return diffs;
        }
        
        /// <summary>
        /// A null s or append returns s unchanged. Without even_if_already an end that already
        /// carries append is left alone: quoting abc gives "abc", while quoting a string that
        /// starts with a quote adds one only at the end.
        /// </summary>
        public static string stringBeginAndEnd(string s, string append, bool front, bool back, bool even_if_already) {
            string r;
            bool wouldapp0 = false;
            bool wouldapp1 = false;
            if (s != null && append != null) {
                wouldapp0 = front && (even_if_already || !s.StartsWith(append));
                wouldapp1 = back && (even_if_already || !s.EndsWith(append));
            }
            if (wouldapp0 || wouldapp1) {
                StringBuilder sb = new StringBuilder();
                sb.Append(wouldapp0 ? append : string.Empty);
                sb.Append(s);
                sb.Append(wouldapp1 ? append : string.Empty);
                r = sb.ToString();
            }
            else r = s;
            
            return r;
        }
        
        public static string quoteString(string s) {
             return stringBeginAndEnd(s, "\"", true, true, false);
        }
        
        /// <summary>
        /// Strips matching outer quotes repeatedly, so ""x"" gives x, "" gives an empty string, and
        /// a lone quote character stays as it is.
        /// </summary>
        public static string unQuoteString(string s) {
            string t = s;
            while (t != null && t.Length >= 2 && t.StartsWith("\"") && t.EndsWith("\""))
                t = t.Substring(1, t.Length - 2);
                
            return t;
        }
        
        /// <summary>
        /// A null or empty set of characters returns s unchanged; a null s returns null.
        /// </summary>
        public static string escapeString(string s, char[] chars_to_escape) {
            string escaped = null;
            if (s != null) {
                escaped = (chars_to_escape != null && chars_to_escape.Length > 0 ? escapeString(s, new string(chars_to_escape)) : s);
            }

            return escaped;
        }
        
        /// <summary>
        /// Puts a backslash before each listed character; a backslash already in s is escaped only
        /// when it is itself listed.
        /// </summary>
        public static string escapeString(string s, string chars_to_escape) {
            string escaped = null;
            if (s != null) {
                if (chars_to_escape != null && chars_to_escape.Length > 0) {
                    StringBuilder sb = new StringBuilder();
                    CharEnumerator en = s.GetEnumerator();
                    while (en.MoveNext()) {
                        char c = en.Current;
                        if (chars_to_escape.IndexOf(c) >= 0)
                            sb.Append('\\');
                        sb.Append(c);
                    }
                    escaped = sb.ToString();
                }
                else {
                    escaped = s;
                }
            }
            return escaped;
        }

        public static string[] splitString(string s, string split) {
            return splitString(s, split, false);
        }
        
        /// <summary>
        /// Splits on a whole separator string: "a,,b" on "," gives a, empty, b, and a trailing
        /// separator adds a final empty piece. With filtering, empty pieces are dropped from both
        /// forms.
        /// </summary>
        public static string[] splitString(string s, string split, bool filterOutEmptyStrings) {
            if (s == null) throw new ArgumentNullException("s");
            if (split == null) throw new ArgumentNullException("find");
            if (split.Equals(string.Empty)) 
                throw new ArgumentException("can't be the empty string", "find");
            
            string[] string_list;
            StringCollection temp = new StringCollection();
            int last_index = 0;
            for (int index = s.IndexOf(split); index >= 0; index = (index < s.Length ? s.IndexOf(split, index) : -1)) {
                if (!filterOutEmptyStrings || index - last_index > 0)
                    temp.Add(s.Substring(last_index, index - last_index));
                // Moves past the separator so the next search and the next piece start after it.
                index = index + split.Length;
                last_index = index;
            }
            
            if (!filterOutEmptyStrings || s.Length - last_index > 0)
                temp.Add(s.Substring(last_index));
            
            string_list = new string[temp.Count];
            temp.CopyTo(string_list, 0);

            return string_list;
        }
        
        public static string removeWhiteSpace(string s) {
            return removeCharacters(s, WHITE_SPACE);
        }
        
        /// <summary>
        /// A null s, null chars or empty chars returns s unchanged.
        /// </summary>
        public static string removeCharacters(string s, char[] chars) {
            if (s != null && chars != null && chars.Length > 0) {
                StringBuilder sb = new StringBuilder();
                
                for (int i = 0; i < s.Length; i++) {
                    char c = s[i];
                    if (Array.IndexOf(chars, c) == -1) {
                        sb.Append(c);
                    }
                }
                s = sb.ToString();
            }
            return s;
        }
        
        public static int indexOfAnyNonWhiteSpace(string s, int index) {
            return indexOfAnyOtherThan(s, index, StringUtil.WHITE_SPACE);
        }
        
        /// <summary>
        /// The search starts at start + 1, so the character at start is never tested: "a  b" from 0
        /// gives 3. Returns -1 when nothing qualifies or s is null.
        /// </summary>
        public static int indexOfAnyOtherThan(string s, int start, char[] ignore) {
            int pos = -1;
            if (s != null && ignore != null && ignore.Length > 0) {
                for (int i = start + 1; pos == -1 && i < s.Length; i++) {
                    char c = s[i];
                    if (Array.IndexOf(ignore, c) == -1)
                        pos = i;
                }
            }
            return pos;
        }
        
        public static int previousIndexOfNonWhiteSpace(string s, int index) {
            return previousIndexOfAnyOtherThan(s, index, StringUtil.WHITE_SPACE);
        }
        
        /// <summary>
        /// Scans backward from start - 1, so the character at start is not tested.
        /// </summary>
        public static int previousIndexOfAnyOtherThan(string s, int start, char[] ignore) {
            int pos = -1;
            if (s != null && ignore != null && ignore.Length > 0) {
                for (int i = start - 1; pos == -1 && i >= 0; i--) {
                    char c = s[i];
                    if (Array.IndexOf(ignore, c) == -1)
                        pos = i;
                }
            }
            return pos;
        }
        
        /// <summary>
        /// Scans backward from start - 1 for the nearest character in accept, -1 if none.
        /// </summary>
        public static int previousIndexOfAny(string s, int start, char[] accept) {
            int pos = -1;
            if (s != null && accept != null && accept.Length > 0) {
                for (int i = start - 1; pos == -1 && i >= 0; i--) {
                    char c = s[i];
                    if (Array.IndexOf(accept, c) >= 0)
                        pos = i;
                }
            }
            return pos;
        }
        
        public static char[] QUOTES = new char[] {'"', '\''};
        
        /// <summary>
        /// Returns the first match of substring that is not inside a quoted run, -1 if none. With s
        /// being 'x' x and substring x, the match at 1 lies inside quotes, so the search resumes
        /// after the closing quote and returns 4.
        /// </summary>
        public static int unquotedIndex(string s, string substring, int start) {
            int index = -1;
            if (s != null && substring != null) {
                int at = s.IndexOf(substring, start);
                int quote = s.IndexOfAny(StringUtil.QUOTES, start);
                while (at >= 0) {
                    if (quote != -1 && quote < at) {
                        char quotechar = s[quote];
                        int close_quote = s.IndexOf(quotechar, quote + 1);
                        // An unclosed quote before the match ends the search with -1; a quoted run
                        // closing before the match leaves the match as it is and moves on to the
                        // next quote.
                        at = (close_quote == -1 ? -1 : (close_quote > at ? s.IndexOf(substring, close_quote) : at));
                        quote = s.IndexOfAny(StringUtil.QUOTES, close_quote + 1);
                    }
                    else {
                        index = at;
                        at = -1;
                    }
                }
            }
            return index;
        }
        
        /// <summary>
        /// Tracks whether it is inside single or double quotes and returns the first index outside
        /// quotes whose character is in accept. A quote character in accept is found only when it
        /// would open a run. With ignoreEscapedChars a backslash skips the next character, inside
        /// quotes as well.
        /// </summary>
        public static int unquotedIndexOfAny(string s, int start, char[] accept, bool ignoreEscapedChars) {
            int at = -1;
            if (s != null && accept != null && start >= 0) {
                int quote = 0;
                const int single_quote = 1;
                const int double_quote = 2;
                for (int i = start; at == -1 && i < s.Length; i++) {
                    char c = s[i];
                    switch (c) {
                        case '\'':
                            if (quote == single_quote) {
                                quote = 0;
                            }
                            else if (quote == 0) {
                                if (Array.IndexOf(accept, c) >= 0)
                                    at = i;
                                else
                                    quote = single_quote;
                            }
                            break;
                        case '"':
                            if (quote == double_quote) {
                                quote = 0;
                            }
                            else if (quote == 0) {
                                if (Array.IndexOf(accept, c) >= 0)
                                    at = i;
                                else
                                    quote = double_quote;
                            }
                            break;
                        case '\\':
                            i += (ignoreEscapedChars ? 1 : 0);
                            break;
                        default:
                            at = (quote == 0 && Array.IndexOf(accept, c) >= 0) ? i : -1;
                            break;
                    }
                }
            }
            return at;
        }
        
        /// <summary>
        /// Counts the backslashes directly before the character; an odd count means it is escaped,
        /// so a quote after two backslashes is not.
        /// </summary>
        public static bool isCharEscaped(string s, int char_index) {
            int looping = 0;
            if (s == null)
                throw new ArgumentNullException("s");
            if (char_index < 0 || char_index >= s.Length)
                throw new ArgumentException("index must be in the bounds of the input string", "char_index");
            char_index--;
            while (char_index >= 0 && s[char_index] == '\\') {
                char_index--;
                looping++;
            }
            return looping % 2 == 1;
        }
        /// <summary>
        /// Sums the UTF-16 codes of the uppercased string, so abc gives 65 + 66 + 67 = 198 and
        /// letter order or case does not change the result. A null argument throws.
        /// </summary>
        public static int convertStringToInt(string temp) {
            int count=0;
 
            string Temp = temp.ToUpper();
            char[] tempChar=Temp.ToCharArray();

            for(int i=0;i<temp.Length;i++){
                count+=tempChar[i];
            }
            return count;
        }
        
        /// <summary>
        /// Null or empty input returns null rather than an empty string.
        /// </summary>
        public static string convertToBase64(string convert) {
            if (convert == null || convert.Length == 0)
                return null;
            byte[] bytes = Encoding.UTF8.GetBytes(convert);
            return Convert.ToBase64String(bytes);
        }
        
        /// <summary>
        /// Input that is not valid Base64 makes Convert.FromBase64String throw a FormatException.
        /// </summary>
        public static string convertFromBase64(string temp) {
            if (temp == null || temp.Length == 0) 
                return null;
            byte[] bytes = Convert.FromBase64String(temp);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
