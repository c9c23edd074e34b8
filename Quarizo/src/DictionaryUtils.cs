using System.Collections.Generic;

namespace Quarizo
{
	/// <summary>
	/// Utilities for working with Dictionaries
	/// </summary>
	public class DictionaryUtils
	{
		/// <summary>
		/// Creates a new Dictionary with the keys and values of the given Dictionary swapped.
		/// </summary>
		/// <typeparam name="TKey">The type of the key</typeparam>
		/// <typeparam name="TValue">The type of the value</typeparam>
		/// <param name="dict">The Dictionary to pivot.</param>
		/// <returns>A Dictionary mapping each value to its key; for duplicated values the last key wins</returns>
		public static Dictionary<TValue, TKey> Pivot<TKey, TValue>(Dictionary<TKey, TValue> dict)
		{
			// Values become keys, so duplicate values collapse and a null value throws.
			var ret = new Dictionary<TValue, TKey>();
			foreach (TKey key in dict.Keys)
			{
				TValue val = dict[key];
				// The indexer overwrites, so for a repeated value the key met last in Keys order
				// is kept.
				ret[val] = key;
			}
			return ret;
		}
	}
}
