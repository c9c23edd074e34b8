using System;
using System.Globalization;

namespace FirstResponse.Framework {

	public class GlobalTime {


					/// <summary>
					/// Fourteen digits from year to second with no separators, so stamps compare as
					/// plain text in time order.
					/// </summary>
					public static string TimeStampFormat = "yyyyMMddHHmmss";
		public static string TimeDisplayFormat = "dd-MMM-yy HH:mm:ss";

		public const string HostTimeNote = " (Host Time)";
		public const string UTCNote = " (UTC)";

		#region CanParse
		/// <summary>
		/// Any exception Parse raises becomes false, including one for a null value or for text
		/// matching none of the formats; the parsed value is discarded.
		/// </summary>
		public static bool CanParse(string value, params string[] formats) {
			try {
				Parse(value, formats);
				return true;
			}
			catch {
				return false;
			}
		}
		#endregion

		#region Parse
		/// <summary>
		/// The text must match one of the formats exactly, with no surrounding whitespace under
		/// DateTimeStyles.None; the null provider makes the current culture supply month names and
		/// separators.
		/// </summary>
		public static DateTime Parse(string value, params string[] formats) {
			return DateTime.ParseExact(value, formats, null, DateTimeStyles.None);
		}
		#endregion


		#region ShortTimeSpanFormat
		/// <summary>
		/// Traced through FormatTimeSpan, 1 day 2 h 3 min 4 s gives "1d 02:03:04": dd becomes "1d
		/// ", then hh, mm and ss become zero-padded two-digit components.
		/// </summary>
		public static string ShortTimeSpanFormat = "ddhh:mm:ss";
		#endregion


		/// <summary>
		/// Rebuilds the span from its whole components with zero milliseconds, so any fraction of a
		/// second, including ticks below a millisecond, is dropped rather than rounded.
		/// </summary>
		public static TimeSpan TruncateToSeconds(TimeSpan ts) {
			return new TimeSpan(ts.Days, ts.Hours, ts.Minutes, ts.Seconds, 0);
		}


		#region FormatTimeSpan
		public static string FormatTimeSpan(TimeSpan? ts) {
			if (!ts.HasValue)
				return string.Empty;
			return FormatTimeSpan(ts.Value);
		}

		public static string FormatTimeSpan(TimeSpan? ts, string format) {
			if (!ts.HasValue)
				return string.Empty;
			return FormatTimeSpan(ts.Value, format);
		}

		public static string FormatTimeSpan(TimeSpan ts) {
			return FormatTimeSpan(ts, string.Empty);
		}

		/// <summary>
		/// Each pass replaces only the longest form of its letter present, and the passes run in
		/// order on the growing string, so text inserted by an earlier pass is still visible to
		/// later ones.
		/// </summary>
		public static string FormatTimeSpan(TimeSpan ts, string format) {
			string output = format;

			if (format == string.Empty) {
				// Verbose default: 2 days 3 h 5 min 7 s gives "2 days  3 hours  5 minutes  7
				// seconds", with the inner double spaces coming from each fragment's own padding;
				// a zero span reduces to "0".
				return FormatTimeSpan(ts, "ddddhhhhmmmmssss");
			}
			else {
				// output full timespan.ToString()
				if (output.IndexOf("G") > -1) {
					output = output.Replace("G", ts.ToString());
				}

				// TotalSeconds formatted as a timespan
				if (output.IndexOf("T") > -1) {
					output = output.Replace("T", TimeSpan.FromSeconds(ts.TotalSeconds).ToString());
				}

				// 12 days
				if (output.IndexOf("dddd") > -1) {
					if (ts.TotalDays >= 2)
						output = output.Replace("dddd", string.Format(" {0:0} days ", ts.Days));
					else if (ts.TotalDays >= 1)
						output = output.Replace("dddd", string.Format(" {0:0} day ", ts.Days));
					else
						output = output.Replace("dddd", string.Empty);
				}
					// 12d
				else if (output.IndexOf("ddd") > -1) {
					if (ts.TotalDays >= 1)
						output = output.Replace("ddd", string.Format(" {0:0}d ", ts.Days));
					else
						output = output.Replace("ddd", string.Empty);
				}
				else {
					// 12d or 0. 
					if (output.IndexOf("dd") > -1)
						output = output.Replace("dd", string.Format("{0:0}d ", ts.Days));
					else
						output = output.Replace("d", string.Format("{0:0}.", ts.Days));
				}

				// 15 hours
				if (output.IndexOf("hhhh") > -1) {
					if (ts.Hours >= 2)
						output = output.Replace("hhhh", string.Format(" {0:0} hours ", ts.Hours));
					else if (ts.Hours >= 1)
						output = output.Replace("hhhh", string.Format(" {0:0} hour ", ts.Hours));
					else
						output = output.Replace("hhhh", string.Empty);
				}
					// 15h
				else if (output.IndexOf("hhh") > -1) {
					if (ts.Hours >= 1)
						output = output.Replace("hhh", string.Format(" {0:0}h ", ts.Hours));
					else
						output = output.Replace("hhh", string.Empty);
				}
				else {
					// 15h or 15
					output = output.Replace("hh", string.Format("{0,-2:00}", ts.Hours));
					// Runs after the two-letter replacement, so it only catches a lone h left in
					// the format, printed without padding.
					output = output.Replace("h", string.Format("{0,-1:0}", ts.Hours));
				}

				// 7 minutes
				if (output.IndexOf("mmmm") > -1) {
					if (ts.Minutes >= 2)
						output = output.Replace("mmmm", string.Format(" {0:0} minutes ", ts.Minutes));
					else if (ts.Minutes >= 1)
						output = output.Replace("mmmm", string.Format(" {0:0} minute ", ts.Minutes));
					else
						output = output.Replace("mmmm", string.Empty);
				}
					// 7m
				else if (output.IndexOf("mmm") > -1) {
					if (ts.Minutes >= 1)
						output = output.Replace("mmm", string.Format(" {0:0}m ", ts.Minutes));
					else
						output = output.Replace("mmm", string.Empty);
				}
				else {
					// 7 or 7m
					output = output.Replace("mm", string.Format("{0,-2:00}", ts.Minutes));
					output = output.Replace("m", string.Format("{0,-1:0}", ts.Minutes));
				}

				// Seconds
				if (output.IndexOf("ssss") > -1) {
					// Unlike the other verbose tokens, zero seconds becomes "0" instead of
					// vanishing, which is how a span with no whole units formats as "0".
					if (ts.Seconds >= 2)
						output = output.Replace("ssss", string.Format(" {0:0} seconds ", ts.Seconds));
					else if (ts.Seconds >= 1)
						output = output.Replace("ssss", string.Format(" {0:0} second ", ts.Seconds));
					else
						output = output.Replace("ssss", "0");
				}
					// 100s
				else if (output.IndexOf("sss") > -1) {
					if (ts.Seconds >= 1)
						output = output.Replace("sss", string.Format(" {0:0}s ", ts.Seconds));
					else
						output = output.Replace("sss", "0");
				}
				else {
					// 100s or 100
					output = output.Replace("ss", string.Format("{0,-2:00}", ts.Seconds));
					output = output.Replace("s", string.Format("{0,-1:0}", ts.Seconds));
				}


				// TotalDays
				if (output.IndexOf("DDDD") > -1) {
					// Uppercase tokens print totals with "{0:0}", which rounds: 42 hours is
					// TotalDays 1.75, shown as " 2 day " because the branch tests the unrounded
					// total.
					if (ts.TotalDays >= 2)
						output = output.Replace("DDDD", string.Format(" {0:0} days ", ts.TotalDays));
					else if (ts.TotalDays >= 1)
						output = output.Replace("DDDD", string.Format(" {0:0} day ", ts.TotalDays));
					else
						output = output.Replace("DDDD", string.Empty);
				}
				else if (output.IndexOf("DDD") > -1) {
					if (ts.TotalDays >= 1)
						output = output.Replace("DDD", string.Format(" {0:0}d ", ts.TotalDays));
					else
						output = output.Replace("DDD", string.Empty);
				}
				else {
					output = output.Replace("DD", string.Format("{0:0}d ", ts.TotalDays));
					output = output.Replace("D", string.Format("{0:0}.", ts.TotalDays));
				}

				// 15 hours
				if (output.IndexOf("HHHH") > -1) {
					if (ts.TotalHours >= 2)
						output = output.Replace("HHHH", string.Format(" {0:0} hours ", ts.TotalHours));
					else if (ts.TotalHours >= 1)
						output = output.Replace("HHHH", string.Format(" {0:0} hour ", ts.TotalHours));
					else
						output = output.Replace("HHHH", string.Empty);
				}
					// 15h
				else if (output.IndexOf("HHH") > -1) {
					if (ts.TotalHours >= 1)
						output = output.Replace("HHH", string.Format(" {0:0}h ", ts.TotalHours));
					else
						output = output.Replace("HHH", string.Empty);
				}
				else {
					// 15h or 15
					output = output.Replace("HH", string.Format("{0,-2:00}", ts.TotalHours));
					output = output.Replace("H", string.Format("{0,-1:0}", ts.TotalHours));
				}

				// 7 minutes
				if (output.IndexOf("MMMM") > -1) {
					if (ts.TotalMinutes >= 2)
						output = output.Replace("MMMM", string.Format(" {0:0} minutes ", ts.TotalMinutes));
					else if (ts.TotalMinutes >= 1)
						output = output.Replace("MMMM", string.Format(" {0:0} minute ", ts.TotalMinutes));
					else
						output = output.Replace("MMMM", string.Empty);
				}
					// 7m
				else if (output.IndexOf("MMM") > -1) {
					if (ts.TotalMinutes >= 1)
						output = output.Replace("MMM", string.Format(" {0:0}m ", ts.TotalMinutes));
					else
						output = output.Replace("MMM", string.Empty);
				}
				else {
					// 7 or 7m
					output = output.Replace("MM", string.Format("{0,-2:00}", ts.TotalMinutes));
					output = output.Replace("M", string.Format("{0,-1:0}", ts.TotalMinutes));
				}

				// Seconds
				if (output.IndexOf("SSSS") > -1) {
					// Only this form tells a positive sub-second total, giving "<1 second", from
					// zero or a negative total, giving "0".
					if (ts.TotalSeconds >= 2)
						output = output.Replace("SSSS", string.Format(" {0:0} seconds ", ts.TotalSeconds));
					else if (ts.TotalSeconds >= 1)
						output = output.Replace("SSSS", string.Format(" {0:0} second ", ts.TotalSeconds));
					else if ((ts.TotalSeconds > 0) && (ts.TotalSeconds < 1))
						output = output.Replace("SSSS", "<1 second");
					else
						output = output.Replace("SSSS", "0");

				}
					// 1s
				else if (output.IndexOf("SSS") > -1) {
					if (ts.TotalSeconds >= 1)
						output = output.Replace("SSS", string.Format(" {0:0}s ", ts.TotalSeconds));
					else
						output = output.Replace("SSS", "0");
				}
				else {
					// 1s or 1
					output = output.Replace("SS", string.Format("{0,-2:00}", ts.TotalSeconds));
					output = output.Replace("S", string.Format("{0,-1:0}", ts.TotalSeconds));
				}

				// Only the leading and trailing spaces carried by fragments are removed; inner
				// double spaces remain.
				return output.Trim();
			}
		}
		#endregion

		#region GetGlobalTimeString Routines
		/// <summary>
		/// Earliest date GetGlobalTimeString will write; any earlier value is replaced by it.
		/// </summary>
		static readonly DateTime min = new DateTime(1800, 1, 1, 0, 0, 0);
		public static DateTime Min { get { return min; } }
		public static string GetGlobalTimeString(DateTime dt) {
			if (dt < Min) return GetGlobalTimeString(Min);
			// The "s" pattern is yyyy-MM-ddTHH:mm:ss, with no fraction and no time-zone marker
			// whatever the value's Kind.
			return dt.ToString("s");
		}
		#endregion
	}
}
