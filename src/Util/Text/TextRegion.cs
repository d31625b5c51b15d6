/*
 * An immutable pair of non-empty start and end delimiters with a case flag. Equals and GetHashCode
 * lower-case each side's strings unless that side is case-sensitive, so equal regions build
 * identical strings and hash alike, which lets a region serve as a dictionary key. Because each
 * side applies its own flag, a case-sensitive region containing capitals never equals a
 * case-insensitive one with the same text.
 */
using System;

namespace Util.Text {
    public class TextRegion {
        
        private string regionFrom;
        private string regionTo;
        private bool caseSensitive;
        
        public string From {
            get { return regionFrom; }
        }
        
        public string To {
            get { return regionTo; }
        }
        
        public bool CaseSensitive {
            get { return caseSensitive; }
        }
        
        /// <summary>
        /// Uses the same delimiter for both ends, as for a region enclosed in double quotes.
        /// </summary>
        public TextRegion(string fromto) : this(fromto, fromto, false) {}
        public TextRegion(string from, string to) : this(from, to, false) {}
        public TextRegion(string from, string to, bool caseSensitive) {
            if (from == null) throw new ArgumentNullException("from");
            if (to == null) throw new ArgumentNullException("to");
            if (from.Length == 0) throw new ArgumentException("must have a length > 0", "from");
            if (to.Length == 0) throw new ArgumentException("must have a length > 0", "to");
            
            regionFrom = from;
            regionTo = to;
            this.caseSensitive = caseSensitive;
        }

        public override int GetHashCode() {
            string from = CaseSensitive ? regionFrom : regionFrom.ToLower();
            string to = CaseSensitive ? regionTo : regionTo.ToLower();
            // Example: from Begin and to End, not case-sensitive, hash the string begin_to_end.
            string s = from + "_to_" + to;
            return s.GetHashCode();
        }
        
        public override bool Equals(object o) {
            TextRegion r = o as TextRegion;
            return r != null && (r.CaseSensitive ? r.regionFrom : r.regionFrom.ToLower()) == (CaseSensitive ? regionFrom : regionFrom.ToLower())
                && (r.CaseSensitive ? r.regionTo : r.regionTo.ToLower()) == (CaseSensitive ? regionTo : regionTo.ToLower());
        }
        
        public override string ToString() {
            return From + " to " + To;
        }
    }
}
