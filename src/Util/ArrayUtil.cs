using System;
using System.Collections;
using System.Text;

namespace Util{
	/// <summary>
	/// </summary>
	public class ArrayUtil{
		/// <summary>
		/// Joins every element with no separator; a null array gives an empty string.
		/// </summary>
		public static string toString(Array o){
			return toString(o,null);
		}

		/// <summary>
		/// A null separator is treated as empty, and a null array yields an empty string rather
		/// than throwing.
		/// </summary>
		public static string toString(Array o, string separator){
			StringBuilder s = new StringBuilder();
			if(o!=null){
				string sep = separator!=null?separator:String.Empty;
				for(int i=0;i<o.Length;i++){
					s.Append((i>0?sep:String.Empty));
					s.Append(o.GetValue(i));
				}
			}
			return s.ToString();
		}

		/// <summary>
		/// Starts at index start; a negative start gives an empty string, and a start past the end
		/// leaves the loop unentered.
		/// </summary>
		public static string toString(Array o, string separator, int start){
			StringBuilder s = new StringBuilder();
			if(o!=null && start>=0){
				string sep = separator!=null?separator:String.Empty;
				for(int i=start;i<o.Length;i++){
					s.Append((i>start?sep:String.Empty));
					s.Append(o.GetValue(i));
				}
			}
			return s.ToString();
		}

		/// <summary>
		/// Covers indexes start up to but not including stop, so stop must not exceed the array
		/// length or GetValue throws.
		/// </summary>
		public static string toString(Array o, string separator, int start, int stop){
			StringBuilder s = new StringBuilder();
			if(o!=null && start>=0){
				string sep = separator!=null?separator:String.Empty;
				for(int i=start;i<stop;i++){
					s.Append((i>start?sep:String.Empty));
					s.Append(o.GetValue(i));
				}
			}
			return s.ToString();
		}

		/// <summary>
		/// Groups values by the key at the same index in groups, e.g. groups {a,b,a} and values
		/// {1,2,3} give a -&gt; {1,3}, b -&gt; {2}.
		/// </summary>
		public static Hashtable group(Array groups, Array values){
			if(groups==null || values==null){
				string name = groups==null?"groups":"values";
				throw new ArgumentNullException(name);
			}
			
			// One extra slot of capacity beyond the number of keys.
			Hashtable h = new Hashtable(groups.Length+1);
			for(int i=0;i<groups.Length;i++){
				object key = groups.GetValue(i);
				// Values shorter than groups pad the missing entries with null; extra values
				// beyond groups are ignored.
				object val = i<values.Length?values.GetValue(i):null;
				ArrayList el = (ArrayList)h[key];
				if(el == null){
					el = new ArrayList();
					try{
						// Hashtable rejects a null key, so a null element in groups surfaces as an
						// ArgumentException naming groups.
						h.Add(key,el);
					}catch(ArgumentNullException e){
						throw new ArgumentException("Couldn't add to the hashtable",
																				"groups",e);
					}
				}
				el.Add(val);
			}
			//this is not nice, but it works
			//it converts the contents of hash to arrays of the appropriate type
			Type arrayType = values.GetType().GetElementType();
			// Keys are copied first because replacing entries while enumerating h.Keys would
			// invalidate the enumerator.
			object[] keys = new object[h.Count];
			h.Keys.CopyTo(keys,0);
			for(int k=0;k<keys.Length;k++){
				object key = keys[k];
				ArrayList list = (ArrayList)h[key];
				Array contents = Array.CreateInstance(arrayType,list.Count);
				list.CopyTo(contents);
				h[key] = contents;
			}
			return h;
		}

		/// <summary>
		/// Finds the next greatest object to the one given in an array.  If the object is the greatest | least then it
		/// returns -1.
		/// </summary>
		/// <param name="a">The array to traverse</param>
		/// <param name="compare_to">The object used for comparison</param>
		/// <param name="equal">Does equal object count towards match? (false will never match on the equal part)</param>
		/// <param name="sorted">Is the table sorted?</param>
		/// <returns>Array index of found object, -1 otherwise</returns>
		public static int closestObjectGreater(Array a, IComparable compare_to, bool equal, bool sorted){
			return closestObjectGreater(a,compare_to,null,equal,sorted);
		}
		/// <summary>
		/// With a comparer, compare_to need not implement IComparable; without one it must, or an
		/// ArgumentException is thrown.
		/// </summary>
		public static int closestObjectGreater(Array a, object compare_to, IComparer comparer, bool equal, bool sorted){
			if(a==null) throw new ArgumentNullException("a");
			if(compare_to==null) throw new ArgumentNullException("compare_to");
			if(comparer==null && !(compare_to is IComparable)){
				throw new ArgumentException("parameter must be of type 'IComparable' when the comparer is null","compare_to");
			}
			int index = -1;
			// Match condition is compare_to <= element when equal is true, compare_to < element
			// otherwise.
			int cmp = equal?0:-1;
			IComparable comp = comparer==null?(IComparable)compare_to:null;
			for(int i=0;i<a.Length;i++){
				bool b = comparer==null?comp.CompareTo(a.GetValue(i))<=cmp:comparer.Compare(compare_to,a.GetValue(i))<=cmp;
				if(b){
					if(sorted){
						index=i;
						// In a sorted array the first match is the closest greater one, so the
						// loop ends here.
						i=a.Length;
					}else{
						if(index==-1) index=i;
						// Unsorted arrays keep scanning and hold on to the smallest matching
						// element seen so far.
						bool b2 = comparer==null?((IComparable)a.GetValue(i)).CompareTo(a.GetValue(index))<0:comparer.Compare(a.GetValue(i),a.GetValue(index))<0;
						index = b2?i:index;
					}
				}
			}
			return index;
		}
		
		/// <summary>
		/// Finds the next lowest object to the one given in an array.  If the object is the smallest | least object then it
		/// return -1.
		/// </summary>
		/// <param name="a">The array to traverse</param>
		/// <param name="compare_to">The object used for comparison</param>
		/// <param name="equal">Does equal object count towards match? (false will never match on the equal part)</param>
		/// <param name="sorted">Is the table sorted?</param>
		/// <returns>Array index of found object, -1 otherwise</returns>
		public static int closestObjectLower(Array a, IComparable compare_to, bool equal, bool sorted){
			return closestObjectLower(a,compare_to,null,equal,sorted);
		}

		/// <summary>
		/// Mirror of closestObjectGreater: finds the largest element below (or equal to)
		/// compare_to.
		/// </summary>
		public static int closestObjectLower(Array a, object compare_to, IComparer comparer, bool equal, bool sorted){
			if(a==null) throw new ArgumentNullException("a");
			if(compare_to==null) throw new ArgumentNullException("compare_to");
			if(comparer==null && !(compare_to is IComparable)){
				throw new ArgumentException("parameter must be of type 'IComparable' when the comparer is null","compare_to");
			}
			int index = -1;
			// Match condition is compare_to >= element when equal is true, compare_to > element
			// otherwise.
			int cmp = equal?0:1;
			IComparable comp = comparer==null?(IComparable)compare_to:null;
			for(int i=0;i<a.Length;i++){
				bool b = comparer==null?comp.CompareTo(a.GetValue(i))>=cmp:comparer.Compare(compare_to,a.GetValue(i))>=cmp;
				if(b){
					// In an ascending array the matches come first, so the last match is the
					// closest lower one.
					if(sorted){
						index=i;
					}else{
						if(index==-1) index=i;
						// Unsorted arrays keep the largest matching element seen so far.
						bool b2 = comparer==null?((IComparable)a.GetValue(i)).CompareTo(a.GetValue(index))>0:comparer.Compare(a.GetValue(i),a.GetValue(index))>0;
						index = b2?i:index;
					}
				}else if(sorted){
					// The first element that does not match ends the matches.
					i=a.Length;
				}
			}
			return index;
		}
	}
}
