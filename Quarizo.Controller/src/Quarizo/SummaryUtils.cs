using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace Quarizo
{
	/// <summary>
	/// Text helpers for display: shortening, acronyms, names derived from content types and date
	/// wording. Methods that parse a date return the input unchanged when it cannot be parsed.
	/// </summary>
	public static class SummaryUtils
	{
		public static string Ellipsize(string s) { return Ellipsize(s, 20); }

		public static string Ellipsize(string s, int maxLength)
		{
			// Determine if we will need to add ellipsis.
			string[] words = s.Split(' ');
			bool ellipsize = false;

			if (words.Length > 1) {
				int wordCount = 0;
				// Takes whole words until the running length, counting one space per word, reaches
				// maxLength. The word that crosses the limit is kept. With maxLength 10, "alpha
				// beta gamma" keeps "alpha beta" (sum 6, then 11) and gets an ellipsis.
				for (int sum = 0, i = 0; i < words.Length && sum < maxLength; i++) {
					sum += words[i].Length + 1;
					wordCount = i;
				}

				// Reconstruct truncated string
				ellipsize = wordCount + 1 < words.Length;
				s = string.Join(" ", words, 0, wordCount + 1);
			}

			// A single long word, or a kept word that runs past the limit, is cut to exactly
			// maxLength characters before the "..." is appended.
			if (s.Length > maxLength) {
				s = s.Substring(0, maxLength);
				ellipsize = true;
			}

			// If there's more to the string than we will show, continue.
			if (ellipsize) return s + "...";

			return s;
		}

		public static string ClassFromMimeType(string mimetype)
		{
			// Match only "test" in the string "application/test+xml"
			var regex = new Regex(@"\/(?<type>[^\+]*)");
			// With no slash in the input the group is empty and an empty string is returned. Dots
			// become dashes, so "vnd.x" yields "vnd-x".
			var match = regex.Match(mimetype);
			var result = match.Groups["type"].Value;
			return result.Replace('.', '-');
		}

		public static string NounFromMimeType(string mimeType) {
            string[] basePart = mimeType.Split('+');
            // Everything after a '+' suffix is dropped first, so "+xml" never becomes the noun.
            // The type part before the last dot stays in the result when there is no dot at all.
            string[] tokens = basePart[0].Split('.');   // "application/vnd.com.quarizo.incident+xml" (extended from "application/msword")
            string noun = tokens[tokens.Length - 1];    // Last token, if any, is best
            return noun;
        }

		public static string ConvertDate(XPathNodeIterator node)
		{
			var date = DateTime.Parse(node.Current.Value);
			return date.ToString("f");
		}

		/// <summary>
		/// Convert a UTC date to a string in the local timezone
		/// </summary>
		/// <param name="utcDate">UTC date string</param>
		/// <returns>A string representing the date in local timezone</returns>
		public static string FormatDateLocal(string utcDate)
		{
			return FormatDateLocal(utcDate, "{0:G} {1}");
		}

		public static string Acronymize(string s)
		{
			var output = string.Empty;
			var words = s.Split(' ');

			foreach (var word in words) {
				// Throws on an empty word, which double or leading spaces produce. Only words
				// starting with an upper-case letter contribute.
				var firstLetter = word[0];
				if (char.IsUpper(firstLetter)) output += firstLetter;
			}

			return output;
		}

		/// <summary>
		/// Convert a UTC date to a string in the local timezone
		/// </summary>
		/// <param name="utcDate">UTC date string</param>
		/// <param name="format">A format string to represent the date</param>
		/// <returns>A string representing the date in local timezone</returns>
		public static string FormatDateLocal(string utcDate, string format)
		{
			return FormatDateLocal(utcDate, format, true);
		}

		public static string FormatDate(string utcDate, string format)
		{
			DateTime date;

			if (DateTime.TryParse(utcDate, out date)) {
				return string.Format(format, date);
			}
			return utcDate;
		}

		public static string FormatDateLocal(string utcDate, string format, bool acronymize)
		{
			DateTime date;

			if (DateTime.TryParse(utcDate, out date)) {
				string tz = TimeZone.CurrentTimeZone.StandardName;

				// Daylight saving is judged on the parsed value, not on the current time, so each
				// date is labelled with the zone name in effect on that date.
				if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(date))
					tz = TimeZone.CurrentTimeZone.DaylightName;

				if (acronymize)
					tz = Acronymize(tz);

				// Placeholder {0} receives the local time and {1} the zone name, so the format may
				// use either or both.
				string dateStr = string.Format(format, date.ToLocalTime(), tz);
				return dateStr;
			}
			return utcDate;
		}

		/// <summary>
		/// Converts a UTC date string to a relative date with a provide date format
		/// </summary>
		/// <param name="utcDate">UTC date string</param>
		/// <returns>A string representing the relative date in UTC</returns>
		public static string RelativeDate(string utcDate)
		{
			return RelativeDate(utcDate, "{0:G}", 11.0, "{0} ago");
		}

		/// <summary>
		/// Converts a UTC date string to a relative date with a provide date format
		/// </summary>
		/// <param name="utcDate">UTC date string</param>
		/// <param name="absoluteFormat">Format string if date/time exceeds <b>daysBeforeAbsolute</b></param>
		/// <param name="daysBeforeAbsolute">Number of days to use relative dates pre-absolute date format</param>
		/// <param name="relativeFormat">Format string if date/time is before <b>daysBeforeAbsolute</b></param>
		/// <returns>A string representing the relative date in UTC</returns>
		public static string RelativeDate(string utcDate, string absoluteFormat, double daysBeforeAbsolute, string relativeFormat)
		{
			DateTime date;

			if (DateTime.TryParse(utcDate, out date)) {
				return RelativeDate(date, absoluteFormat, daysBeforeAbsolute, relativeFormat);
			}

			return utcDate;
		}
		
		public static string RelativeDate(DateTime utcDate)
		{
			return RelativeDate(utcDate, "{0:G}", 11.0, "{0} ago");
		}
		
		public static string RelativeDate(DateTime utcDate, string absoluteFormat, double daysBeforeAbsolute, string relativeFormat)
		{
			DateTime future = utcDate;

			// DateTime.MinValue marks an absent date and is shown as "never".
			if (DateTime.MinValue == future) return "never";

			// The difference is taken against UTC now. Future dates give a negative span and
			// fall through to "less than a minute".
			DateTime now = DateTime.UtcNow;
			TimeSpan diff = now - (future.Kind == DateTimeKind.Local ? future.ToUniversalTime() : future);
			string relativeVal = string.Empty;

			if (diff.TotalDays > daysBeforeAbsolute) return string.Format(absoluteFormat, future);

			// Days
			if (diff.TotalDays > 1.0) {
				// Values are truncated and only the largest unit is shown. 2.9 days shows "2
				// days", and anything from just over 1 up to 2 units shows "1 day", "1 hour" or "1
				// minute".
				if (diff.TotalDays > 2.0) relativeVal += string.Format(" {0} days", (int)diff.TotalDays);
				else relativeVal += " 1 day";
			} // Hours
			else if (diff.TotalHours > 1.0) {
				if (diff.TotalHours > 2.0) relativeVal += string.Format(" {0} hours", (int)diff.TotalHours);
				else relativeVal += " 1 hour";
			} // Minutes
			else if (diff.TotalMinutes > 1.0) {
				if (diff.TotalMinutes > 2.0) relativeVal += string.Format(" {0} minutes", (int)diff.TotalMinutes);
				else relativeVal += " 1 minute";
			} // Seconds
			else {
				relativeVal += " less than a minute";
			}

			return string.Format(relativeFormat, relativeVal.Trim());
		}
	}
}
