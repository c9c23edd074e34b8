using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;
using System.Text;

namespace Quarizo
{

	/// <summary>
	/// Common routines to manipulate List objects.
	/// </summary>
	public class CollectionUtils
	{
		/// <summary>
		/// The value that will replace null values in a collection when
		/// generating a string for that collection.
		/// </summary>
		public const string NullString = "<null>";

		/// <summary>
		/// Swaps two items in a list.
		/// </summary>
		/// <param name="list">The list.</param>
		/// <param name="posA">The index of the first item to swap.</param>
		/// <param name="posB">The index of the second item to swap.</param>
		public static void Swap(IList list, int posA, int posB)
		{
			// The same index for posA and posB leaves the list unchanged.
			object temp = list[posA];
			list[posA] = list[posB];
			list[posB] = temp;
		}

		/// <summary>
		/// Rearranges items in a list randomly.
		/// </summary>
		/// <param name="list">The list to be shuffled.</param>
		public static void Shuffle(IList list)
		{
			// Runs a single shuffle pass.
			Shuffle(list, 1);
		}

		/// <summary>
		/// Rearranges items in a list randomly, with a specified number of passes.
		/// </summary>
		/// <param name="list">The list to be shuffled.</param>
		/// <param name="passes">The number of shuffle passes to perform.</param>
		public static void Shuffle(IList list, int passes)
		{
			// A new generator is seeded from the system clock on each call.
			Random random = new Random();
			// A passes value of zero or less leaves the list untouched. An empty or one-item list
			// is also untouched, because the inner loop needs n > 0.
			for (int pass = 0; pass < passes; pass++)
			{
				// Traverse the list from the bottom up, using a progressively smaller number
				// of elements (Fisher-Yates algorithm).
				for (int n = list.Count; --n > 0; )
				{
					// Pick a random index between 0 and n (inclusive).
					int r = random.Next(0, n + 1);
					// Swap the items between positions n and r.
					Swap(list, n, r);
				}
			}
		}

		/// <summary>
		/// Writes a dictionary to a StringBuilder.
		/// </summary>
		/// <param name="sb">The StringBuilder.</param>
		/// <param name="dict">The dictionary.</param>
		/// <param name="formatKey">Convert key object to string.</param>
		/// <param name="formatValue">Convert value to string.</param>
		public static void WriteDictionary(StringBuilder sb, IDictionary dict, Converter<object, string> formatKey, Converter<object, string> formatValue)
		{
			foreach (object key in dict.Keys)
			{
				// Format the key.
				string s = formatKey(key);

				// Get the value and format it.
				object o = dict[key];
				string cv = formatValue(o);

				// Write the key and the value.
				sb.Append(s);
				// Nothing is written between entries, so any separators must come from the
				// formatters. For example, keyFormat "{0}=" and valueFormat "{0};" give
				// "a=1;b=2;". Entries appear in the dictionary's own enumeration order.
				sb.Append(cv);
			}
		}

		/// <summary>
		/// Writes a dictionary to a StringBuilder.
		/// </summary>
		/// <param name="sb">The StringBuilder.</param>
		/// <param name="dict">The dictionary.</param>
		public static void WriteDictionary(StringBuilder sb, IDictionary dict, string keyFormat, string valueFormat)
		{
			// Both format strings take the key or value as argument {0}.
			WriteDictionary(sb, dict, delegate(object key) { return string.Format(keyFormat, key); }, delegate(object val) { return string.Format(valueFormat, val); });
		}

		/// <summary>
		/// Counts the number of times an object occurs in a collection.
		/// </summary>
		/// <param name="obj">The object to count.</param>
		/// <param name="col">The collection to search.</param>
		/// <returns>The number of times the object occurs in the collection.</returns>
		public static int CountOccurrences(object obj, IEnumerable col)
		{
			int count = 0;
			foreach (object o in col)
			{
				// obj must be non-null, since its Equals is called for every item.
				if (obj.Equals(o))
				{
					count += 1;
				}
			}
			return count;
		}

		/// <summary>
		/// Appends the values in one collection to the end of another.
		/// </summary>
		/// <param name="target">The destination list.</param>
		/// <param name="values">The values to append.</param>
		public static void Append(IList target, IEnumerable values)
		{
			foreach (object value in values)
			{
				// Items are added one at a time in enumeration order, so a fixed-size or read-only
				// target throws partway through.
				target.Add(value);
			}
		}

		/// <summary>
		/// Creates a dictionary of values with zero-based, sequential integer keys,
		/// similar to a Basic array.
		/// </summary>
		/// <param name="values">The items to put in the array.</param>
		/// <returns>A dictionary that mimics a Basic array.</returns>
		public static IDictionary<int, object> NumberArray(params object[] values)
		{
			// Keys run 0..n-1 in argument order, so NumberArray("a", "b") gives {0:"a", 1:"b"}. No
			// arguments give an empty dictionary.
			Dictionary<int, object> dict = new Dictionary<int, object>();
			int i = 0;
			foreach (object value in values)
			{
				dict[i++] = value;
			}
			return dict;
		}

		/// <summary>
		/// Compares two enumerations for equality.
		/// </summary>
		/// <param name="ea">An enumeration.</param>
		/// <param name="eb">An enumeration to compare with.</param>
		/// <returns>true if the enumerations are equivalent and in the same order.</returns>
		public static bool EnumerationsEqual(IEnumerable ea, IEnumerable eb)
		{
			if (ea == null && eb == null)
				return true;
			
			if (ea == null)
				return false;

			if (eb == null)
				return false;

			return EnumerationsEqual(ea.GetEnumerator(), eb.GetEnumerator());
		}

		/// <summary>
		/// Compares two IEnumerators of a set of objects in parallel.
		/// </summary>
		/// <param name="ea">Enumerator a to traverse.</param>
		/// <param name="eb">Enumerator b to traverse.</param>
		/// <returns>True if the elements are equivalent and in the same sequence, else false.</returns>
		public static bool EnumerationsEqual(IEnumerator ea, IEnumerator eb)
		{
			if (ea == null && eb == null)
				return true;

			if (ea == null)
				return false;

			if (eb == null)
				return false;

			bool hasA;
			bool hasB;
			// The non-short-circuit & makes both enumerators advance every round, so hasA == hasB
			// can detect unequal lengths. For example, [1,2] and [1,2,3] end with hasA false and
			// hasB true. With && the compiler would also reject hasB as unassigned at the return.
			while ((hasA = ea.MoveNext()) & (hasB = eb.MoveNext()))
			{
				// A null element matches only a null element, and Equals is never called on null.
				if (ea.Current == null)
				{
					if (eb.Current != null)
						return false;
					continue;
				}

				// Equality is decided by the element from ea, so a non-symmetric Equals gives
				// different results when the arguments are swapped.
				if (!ea.Current.Equals(eb.Current))
					return false;
			}
			return hasA == hasB;
		}

		/// <summary>
		/// Compares two collections for equality.
		/// </summary>
		/// <param name="colA">A collection.</param>
		/// <param name="colB">A collection to compare with.</param>
		/// <returns>true if the collections are equivalent and in the same order.</returns>
		public static bool CollectionsEqual(ICollection colA, ICollection colB)
		{
			if (colA == null && colB == null)
				return true;
			if (colA == null)
				return false;
			if (colB == null)
				return false;

			// Different counts return false without enumerating either collection.
			if (colA.Count != colB.Count)
				return false;

			return EnumerationsEqual(colA, colB);
		}

		/// <summary>
		/// Converts all the values of a list to their string value.
		/// </summary>
		/// <typeparam name="T">The list type.</typeparam>
		/// <param name="list">The list.</param>
		/// <returns>A collection of converted strings.</returns>
		public static string[] ToStringArray<T>(IList<T> list)
		{
			string[] strings = new string[list.Count];
			for (int i = 0; i < strings.Length; i++)
			{
				// Convert.ToString turns a null element into an empty string.
				strings[i] = Convert.ToString(list[i]);
			}
			return strings;
		}

		/// <summary>
		/// Copies a string list to a string array.
		/// </summary>
		/// <param name="sc">The list to convert.</param>
		/// <returns>The converted string array.</returns>
		public static string[] ToStringArray(StringCollection sc)
		{
			string[] strings = new string[sc.Count];
			sc.CopyTo(strings, 0);
			return strings;
		}

		/// <summary>
		/// Joins a list into a string.
		/// </summary>
		/// <param name="collection">The collection to copy.</param>
		/// <param name="delim">The delimiter to use between items in the list.</param>
		/// <returns>The joined string.</returns>
		public static string Join(IEnumerable collection, string delim)
		{
			return Join(collection, delim, string.Empty);
		}

		/// <summary>
		/// Joins a list into a string.
		/// </summary>
		/// <param name="collection">The collection to copy.</param>
		/// <param name="delim">The delimiter to use between items in the list.</param>
		/// <param name="nullvalue">The string to use to display a null item.</param>
		/// <returns>The joined string</returns>
		public static string Join(IEnumerable collection, string delim, string nullvalue)
		{
			// A null collection gives null, while an empty collection gives an empty string.
			if (collection == null)
				return null;
			StringCollection strings = ToStringCollection(collection, nullvalue);
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < strings.Count; i++)
			{
				sb.Append(strings[i]);
				// The delimiter goes only between items. For example, ["a", null, "c"] with delim
				// "," and nullvalue "-" gives "a,-,c".
				if (i != strings.Count - 1)
					sb.Append(delim);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Splits a list of items delimited by a particular set of strings into
		/// a StringCollection.
		/// </summary>
		/// <param name="value">The string to split.</param>
		/// <param name="delim">The delimiter.</param>
		/// <param name="escapedDelim">The escaped sequence of the delimiter. Pass null or an empty string to avoid check.</param>
		/// <returns>The argument values.</returns>
		public static StringCollection Split(string value, string delim, string escapedDelim)
		{
			string temp = null;
			if (!String.IsNullOrEmpty(escapedDelim))
			{
				// Escaped delimiters are hidden behind a run of five (char)255 characters so
				// IndexOf skips them. Each piece later turns the run back into the plain
				// delimiter. Input must not already contain that run, or it also comes back as the
				// delimiter. For example, Split("a,b\\,c", ",", "\\,") gives "a" and "b,c".
				temp = new String((char)255, 5);
				value = value.Replace(escapedDelim, temp);
			}
			StringCollection sc = new StringCollection();
			int prev = 0;
			// delim must be non-empty, because IndexOf finds an empty string at prev every time
			// and the loop never advances.
			int next = value.IndexOf(delim, prev);
			// With no delimiter the whole string is the single item, so an empty value gives one
			// empty string.
			if (next < 0)
			{
				sc.Add(temp != null ? value.Replace(temp, delim) : value);
			}
			while (next > -1)
			{
				string str = value.Substring(prev, next - prev);
				sc.Add(temp != null ? str.Replace(temp, delim) : str);

				prev = next + delim.Length;
				next = value.IndexOf(delim, prev);
				// The remainder is added only after the last delimiter is found. A trailing
				// delimiter therefore yields a final empty item ("a," gives "a" and ""), and
				// adjacent delimiters yield empty items in between.
				string lastStr = value.Substring(prev);
				if (next < 0)
				{
					sc.Add(temp != null ? lastStr.Replace(temp, delim) : lastStr); // Restore escaped delimiters
				}
			}
			return sc;
		}

		/// <summary>
		/// Splits a list of items delimited by a particular set of strings into
		/// a StringCollection.
		/// </summary>
		/// <param name="value">The string to split.</param>
		/// <param name="delim">The delimiter.</param>
		public static StringCollection Split(string value, string delim)
		{
			return Split(value, delim, null);
		}

		/// <summary>
		/// Splits a collection of items into name-value pairs.
		/// </summary>
		/// <param name="value">The string to parse.</param>
		/// <param name="start">The start position.</param>
		/// <param name="length">The length of the string to copy.</param>
		/// <param name="entryDelim">The delimiter separating each name-value pair.</param>
		/// <param name="nameValueDelim">The delimiter separating the name and value.</param>
		/// <returns>A collection of name-value pairs.</returns>
		public static NameValueCollection GetNameValueCollection(string value, int start, int length, string entryDelim, string nameValueDelim)
		{
			// start and length must lie inside value, or Substring throws.
			StringCollection sc = CollectionUtils.Split(value.Substring(start, length), entryDelim);
			return CollectionUtils.GetNameValueCollection(sc, nameValueDelim);
		}

		/// <summary>
		/// Gets a NameValueCollection from the collection given the delimiter.
		/// </summary>
		/// <param name="collection">The collection to convert.</param>
		/// <param name="nameValueDelim">The name-value delimiter.</param>
		/// <returns>The converted collection.</returns>
		public static NameValueCollection GetNameValueCollection(StringCollection collection, string nameValueDelim)
		{
			NameValueCollection nv = new NameValueCollection();
			foreach (string item in collection)
			{
				// Only the first delimiter splits the item, so "a=b=c" gives name "a" and value
				// "b=c". Items without the delimiter are dropped.
				int i = item.IndexOf(nameValueDelim);
				if (i > -1)
				{
					string name = item.Substring(0, i);
					string value = item.Substring(i + nameValueDelim.Length);
					// The indexer replaces the value, so a repeated name keeps only its last
					// value. Names are compared without regard to case.
					nv[name] = value;
				}
			}
			return nv;
		}

		/// <summary>
		/// Converts an IEnumerable to a collection of strings.
		/// </summary>
		/// <param name="collection">The collection to convert.</param>
		/// <returns>The converted strings.</returns>
		public static StringCollection ToStringCollection(IEnumerable collection)
		{
			// Null items become empty strings.
			return ToStringCollection(collection, string.Empty);
		}

		/// <summary>
		/// Converts an IEnumerable to a collection of strings.
		/// </summary>
		/// <param name="collection">The collection to convert.</param>
		/// <param name="nullValue">The value to set null.</param>
		/// <returns>The converted strings.</returns>
		public static StringCollection ToStringCollection(IEnumerable collection, string nullValue)
		{
			StringCollection sc = new StringCollection();
			foreach (object o in collection)
			{
				string s = null;
				if (o == null)
				{
					s = nullValue;
				}
				else
				{
					s = Convert.ToString(o);
				}
				sc.Add(s);
			}
			return sc;
		}
	}
}
