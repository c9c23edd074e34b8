/*
 * Besides inclusive ranges and single indexes, equality compares Start and End including whether
 * End is null, and Parse puts reversed bounds in order.
 */
using System; 

namespace Quarizo
{
	/// <summary>
	/// Specifies a range or single index. Ranges are inclusive.
	/// </summary>
	public class RangeSpecifier
	{
		public RangeSpecifier()
		{
		}

		public RangeSpecifier(int start)
		{
			this.start = start;
		}

		public RangeSpecifier(int start, int end)
		{
			this.start = start;
			this.end = end;
		}

		private int start;
		public int Start
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		private int? end;
		public int? End
		{
			get
			{
				return this.end;
			}
			set
			{
				this.end = value;
			}
		}

		public bool Contains(int index)
		{
			// Without End only Start itself matches; with End both bounds match, so 3-8 contains 3
			// and 8.
			if (this.end.HasValue)
				return 
					(
					(this.start <= index) &&
					(this.end >= index)
					);
			else
				return this.start == index;
		}

		public override bool Equals(object obj)
		{
			RangeSpecifier s = obj as RangeSpecifier;
			if (s == null)
				return false;
			return (this.Start == s.Start) && (this.End == s.End);
		}

		public override int GetHashCode()
		{
			// 2-6 and 3-4 both hash to 12, which is allowed because only equal ranges must share a
			// hash.
			if (this.end.HasValue)
				return this.start * this.end.Value;
			else
				return this.start;
		}

		public override string ToString()
		{
			if(this.end.HasValue)
				return String.Format("{0}-{1}", this.start, this.end);
			else
				return String.Format("{0}", this.start);
		}

		/// <summary>
		/// Parses the given string into a RangeSpecifier. The given string
		/// can be a number, such as "3", or a range, such as "3-8"
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static RangeSpecifier Parse(string text)
		{
			// A leading minus also splits: "-3" gives parts "" and "3", and Convert.ToInt32 of ""
			// throws FormatException. Parts after the second are ignored.
			string[] parts = text.Split('-');
			if (parts.Length < 1)
				throw new ArgumentException("A minimum of one index must be specified");
			RangeSpecifier spec = new RangeSpecifier();

			spec.Start = Convert.ToInt32(parts[0]);
			if (parts.Length > 1)
			{
				int secondPart = Convert.ToInt32(parts[1]);
				// Equal bounds, as in "5-5", leave End null so the result equals Parse("5"); "8-3"
				// is swapped into 3-8.
				if (secondPart != spec.Start)
				{
					if (secondPart < spec.Start)
					{
						spec.End = spec.Start;
						spec.Start = secondPart;
					}
					else
					{
						spec.End = secondPart;
					}
				}
			}

			return spec;
		}
	}
}
