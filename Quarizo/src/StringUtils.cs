namespace Quarizo {
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.Text.RegularExpressions;

	public class StringUtils {

		public static Dictionary< string, string > GetDictionaryFromTabDelimitedText(IEnumerable lines) {
			Dictionary< string, string > dict = new Dictionary< string, string >();
			DictionaryFromTabDelimitedText(dict, lines);
			return dict;
		}
		public static void DictionaryFromTabDelimitedText(IDictionary<string,string> dict, IEnumerable lines) {
			DictionaryFromDelimitedText(dict, '\t', lines);
		}
		public static void DictionaryFromDelimitedText(IDictionary<string,string> dict, char delim, IEnumerable lines) {
			foreach( string line in lines ) {
				// Only the first two fields are used, so text after a second delimiter is dropped.
				// A line with no delimiter adds nothing, and a repeated name overwrites the
				// earlier value.
				string[] pair = line.Split(delim);
				string name = string.Empty;
				if( pair.Length > 0 )
					name = pair[0];
				if( pair.Length > 1 )
					dict[name] = pair[1];
			}
		}

		public static string LFtoCRLF( string input ) {
			string result = input;
			// Normalizing to LF first keeps existing CRLF pairs from becoming CR CR LF.
			result = CRLFtoLF( result );
			result = result.Replace( "\n", "\r\n" );
			return result;
		}
		public static string CRLFtoLF( string input ) {
			string result = input;
			result = result.Replace( "\r\n", "\n" );
			return result;
		}


		public static string StripHTML(
			string html,
			bool removeCr,
			bool removeLf,
			bool removeTab,
			bool replaceTableWithTabs,
			bool replaceBrWithCr,
			bool replaceLiWithCr,
			bool insertNewLinesForDiv,
			bool insertNewLineForTr,
			bool insertNewLineForPara,
			bool collapseSpaces
			) {
			string result = html;

			// Turn \r into spaces. \r will cause strings to fail parse rules
			if( removeCr )
				result = result.Replace( "\r", " " );

			// Turn \n into spaces. \n will cause strings to fail parse rules
			if( removeLf )
				result = result.Replace( "\n", " " );
			
			// Removing \t will mess up parsing html, but should we not?
			if( removeTab )
				result = result.Replace( "\t", string.Empty );

			// Replace all multiple spaces with a single space
			if( collapseSpaces )
				result = Regex.Replace( result, @"( )+", " " );

			// Remove all <HEAD></HEAD> tags and their contents
			result = Regex.Replace( result, @"<( )*head([^>])*>", "<head>", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"(<( )*(/)( )*head( )*>)", "</head>", RegexOptions.IgnoreCase );
			// This pattern is greedy and has no Singleline option, so it removes from the first
			// <head> to the last </head> on a line, but never across a newline.
			result = Regex.Replace( result, @"(<head>).*(</head>)", " ", RegexOptions.IgnoreCase );
			
			// Remove all <SCRIPT></SCRIPT> tags and their contents
			result = Regex.Replace( result, @"<( )*script([^>])*>", "<script>", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"(<( )*(/)( )*script( )*>)", "</script>", RegexOptions.IgnoreCase );
			// The lazy .*? removes each script block separately, so text between two scripts is
			// kept.
			result = Regex.Replace( result, @"(<script>).*?(</script>)", string.Empty, RegexOptions.IgnoreCase );

			// Remove all embedded <STYLE></STYLE> tags and their contens
			result = Regex.Replace( result, @"<( )*style([^>])*>", "<style>", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"(<( )*(/)( )*style( )*>)", "</style>", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"(<style>).*(</style>)", string.Empty, RegexOptions.IgnoreCase );

			if( replaceTableWithTabs )
				result = Regex.Replace( result, @"<( )*td([^>])*>", "\t", RegexOptions.IgnoreCase );
			if( replaceBrWithCr )
				result = Regex.Replace( result, @"<( )*br( )*>", "\r", RegexOptions.IgnoreCase );
			if( replaceLiWithCr )
				result = Regex.Replace( result, @"<( )*li( )*>", "\r", RegexOptions.IgnoreCase );
			if( insertNewLineForTr )
				result = Regex.Replace( result, @"<( )*tr([^>])*>", "\r", RegexOptions.IgnoreCase );
			if( insertNewLinesForDiv )
				result = Regex.Replace( result, @"<( )*div([^>])*>", "\r\r", RegexOptions.IgnoreCase );
			if( insertNewLineForPara )
				result = Regex.Replace( result, @"<( )*p([^>])*>", "\r\r", RegexOptions.IgnoreCase );
			
			// Remove all HTML-tags. Later we'll replace some of these tokens with their actual characters.
			result = Regex.Replace( result, @"<[^>]*>", string.Empty, RegexOptions.IgnoreCase );

			// replace special characters:

			// nbsp with space
			result = Regex.Replace( result, @"&nbsp;", " ", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&bull;", " * ", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&lsaquo;", "<", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&rsaquo;", ">", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&trade;", "(tm)", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&frasl;", "/", RegexOptions.IgnoreCase );
			// Entities are decoded only after tags are stripped, so a decoded &lt; cannot be
			// removed as a tag.
			result = Regex.Replace( result, @"&lt;", "<", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&gt;", ">", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&copy;", "(c)", RegexOptions.IgnoreCase );
			result = Regex.Replace( result, @"&reg;", "(r)", RegexOptions.IgnoreCase );
			// or anything else, but the regex will eliminate them...
			result = Regex.Replace( result, @"&(.{2,6});", string.Empty, RegexOptions.IgnoreCase );

			// Replace \n with \r
			result = result.Replace( "\n", "\r" );

			// Cleanup white-space between delimited data
			result = System.Text.RegularExpressions.Regex.Replace( result, "(\r)( )+(\r)", "\r\r", RegexOptions.IgnoreCase );
			result = System.Text.RegularExpressions.Regex.Replace( result, "(\t)( )+(\t)", "\t\t", RegexOptions.IgnoreCase );
			result = System.Text.RegularExpressions.Regex.Replace( result, "(\t)( )+(\r)", "\t\r", RegexOptions.IgnoreCase );
			result = System.Text.RegularExpressions.Regex.Replace( result, "(\r)( )+(\t)", "\r\t", RegexOptions.IgnoreCase );

			// Cleanup non-content tabs between delimited data
			result = System.Text.RegularExpressions.Regex.Replace( result, "(\r)(\t)+(\r)", "\r\r", RegexOptions.IgnoreCase );
			// Any run of tabs after a CR becomes one tab.
			result = System.Text.RegularExpressions.Regex.Replace( result, "(\r)(\t)+", "\r\t", RegexOptions.IgnoreCase );

			// Cleanup non-content CRs between delimited data:
			string crReplace = "\r\r\r";
			string tabReplace = "\t\t\t\t\t";
			// Each pass shrinks runs of 3 or more CRs to 2 and runs of 5 or more tabs to 4, while
			// the search pattern grows by one character. The bound is result.Length, re-read each
			// pass.
			for( int i = 0; i < result.Length; i++ ) {
				result = result.Replace( crReplace, "\r\r" );
				result = result.Replace( tabReplace, "\t\t\t\t" );
				crReplace += "\r";
				tabReplace += "\t";
			}

			return result;
		}

		/// <summary>
		/// Checks to see if a string contains only characters.
		/// </summary>
		/// <param name="value">Input string.</param>
		/// <param name="chars">Chars to test for inclusion in the string.</param>
		/// <returns>True if the string contains only characters specified in chars, false otherwise.</returns>
		public static bool ContainsOnly(string value, string chars) {
			// An empty value returns true.
			foreach( char c in value ) {
				int x = chars.IndexOf(c);
				if( x < 0 )
					return false;
			}
			return true;
		}

		/// <summary>
		/// Returns human-readable, non-null, representation of value.
		/// </summary>
		/// <typeparam name="T">Value type to represent.</typeparam>
		/// <param name="value">Value to turn into a string.</param>
		/// <returns>Never null.</returns>
		public static string ToString<T>(T value) {
			// Convert.ToString returns an empty string for null.
			return Convert.ToString(value);
		}

		public static string Between(string text, string start, string end) {
			return Between(text, start, end, false);
		}
		public static string Between(string text, string start, string end, bool includeStartAndEnd) {
			return Between(text, start, end, includeStartAndEnd, 0);
		}
		public static string Between(string text, string start, string end, bool includeStartAndEnd, int startIndex) {
			return Between(text, start, end, includeStartAndEnd, startIndex, StringComparison.InvariantCulture);
		}
		public static string Between(string text, string start, string end, bool includeStartAndEnd, int startIndex, StringComparison comparisonType) {
			if( text == null )
				return null;
			int left = 0;
			int startLength = 0;
			if( start != null ) {
				left = text.IndexOf(start, startIndex, comparisonType);
				startLength = start.Length;
			}
			// When start is not found, the whole text is returned instead of null or empty.
			if( left < 0 )
				return text;
			if(!includeStartAndEnd)
				left += startLength;
			if( end == null ) {
				return text.Substring(left);
			}
			// The search for end begins after start, or at start when includeStartAndEnd is set.
			// For example, Between("a=b", "=", null) gives "b".
			int right = text.IndexOf(end, left, comparisonType);
			if( right < 0 )
				return text.Substring(left);
			if(includeStartAndEnd)
				right += end.Length;
			int count = right - left;
			if(count<0)
				return string.Empty;
			return text.Substring(left, count);
		}

		public static string OneLine(string text, int maxLength, bool addEllipses) {
			string result = text;
			int maxLen = maxLength;
			// The 3 characters saved here make room for "...". For maxLength 10 and text of 15
			// characters, the result is 7 characters plus "...".
			if( addEllipses ) {
				maxLen -= 3;
				// When maxLength is under 3, maxLen becomes the text length, so no truncation
				// happens.
				if( maxLen < 0 )
					maxLen = text.Length;
			}
			if( text.Length > maxLen ) {
				result = text.Substring(0, maxLen);
				if( addEllipses )
					result += "...";
			}
			// Line breaks are removed after truncating, so the result can be shorter than
			// maxLength.
			result = result.Replace("\r", string.Empty);
			result = result.Replace("\n", string.Empty);
			result = result.Replace("\t", " ");
			return result;
		}

		public static void ParseNameValueWithNamespace(string text, out string name, out string ns, out string value) {
			name = Between(text, null, "=");
			value = Between(text, "=", null);
			ns = Between(name, null, ":");
			// Between returns its whole input when ":" is not found, so equality here means there
			// is no namespace prefix.
			if( ns == name ) // Handle name without a ":"
				ns = string.Empty;
			if( ns != string.Empty ) {
				name = Between(name, ":", null);
			}
		}

		public static string CollapseWhitespace(string text) {
			if( text == null )
				return null;
			text = text.Replace("\t", " ");
			
			// Each pass halves runs of spaces, and the loop repeats until no double space remains.
			while( text.Contains("  ") )
				text = text.Replace("  ", " ");

			return text.Trim();
		}
	}
}
