/*
 * Parses comma-separated range text into a list of RangeSpecifier objects and answers whether any
 * of them contains a given index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quarizo
{
	/// <summary>
	/// List of many RangeSpecifiers.
	/// </summary>
	public class RangeSpecifierList : List<RangeSpecifier> 
	{
		public RangeSpecifierList() : base()
		{
		}

		public RangeSpecifierList(IEnumerable<RangeSpecifier> collection) : base(collection)
		{
		}

		/// <summary>
		/// Returns true as soon as any member range contains index; an empty list gives false.
		/// </summary>
		public bool Contains(int index)
		{
			foreach (RangeSpecifier r in this)
				if (r.Contains(index))
					return true;
			return false;
		}

		public override bool Equals(object obj)
		{
			RangeSpecifierList rsl = obj as RangeSpecifierList;
			if (rsl == null)
				return false;
			// Only another RangeSpecifierList can be equal; the contents are compared by
			// CollectionUtils.CollectionsEqual.
			return CollectionUtils.CollectionsEqual(this, rsl);
		}

		public override string ToString()
		{
			return CollectionUtils.Join(this, ",");
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Lazy: the text is split on commas, each piece is trimmed and blank ones are dropped, so
		/// "a, ,b" yields two pieces. A parse error surfaces only while the sequence is being
		/// enumerated.
		/// </summary>
		public static IEnumerable<RangeSpecifier> ParseMany(string text)
		{
			string[] pieces = text.Split(',');
			foreach (String piece in pieces)
			{
				String trimmed = piece.Trim();
				if (String.IsNullOrEmpty(trimmed))
					continue;
				yield return RangeSpecifier.Parse(trimmed);
			}

		}

		public static RangeSpecifierList Parse(string text)
		{
			return Parse(text, true);
		}

		public static RangeSpecifierList Parse(string text, bool throwOnError)
		{
			try
			{
				// The list constructor enumerates ParseMany here, so its parse errors are raised
				// inside this try.
				return new RangeSpecifierList(ParseMany(text));
			}
			catch (System.Exception)
			{
				// Without throwOnError, bad input yields null rather than an empty list.
				if (throwOnError)
					throw;
				return null;
			}
		}
	}
}
