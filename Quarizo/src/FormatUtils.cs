/*
 * Turns bytes or text into displayable text by replacing each character found in a non-printable
 * set with a placeholder character. The byte overloads decode first (ASCII unless an encoding is
 * given) and then go through the string overloads. The set comes from the constructor and defaults
 * to control characters 0–31; the shared Default instance uses that default set.
 */
namespace Quarizo {
	using System;
	using System.Text;  // ASCIIEncoding

	public class FormatUtils {
		private char defaultPlaceholder = '·'; // use ALT+250 on the KeyPad
		private char[] nonPrintable = new char[0];
		public FormatUtils(char[] nonPrintable) {
			this.nonPrintable = nonPrintable;
		}
		public FormatUtils() {
			// Create a character array filled with ASCII control characters (0x00-0x1F)
			System.Collections.ArrayList al = new System.Collections.ArrayList();
			for( int i = 0; i < 32; i++ ) {
				al.Add((char)i);
			}
			nonPrintable = (char[])al.ToArray(typeof(char));
		}

		public string GetDisplayString(Encoding encoding, byte[] bytes, int start, int count) {
			string s = encoding.GetString(bytes, start, count);
			return GetDisplayString(s);
		}

		public string GetDisplayString(byte[] bytes, int start, int count) {
			// Caps count at the array length before decoding.
			return this.GetDisplayString(System.Text.Encoding.ASCII, bytes, start, Math.Min(count, bytes.Length));
		}

		public string GetDisplayString(string value) {
			return this.GetDisplayString(value, defaultPlaceholder);
		}

		public string GetDisplayString(string value, char placeholder) {
			string s = string.Empty;
			foreach( char c in value ) {
				// Each character is looked up linearly in the set, so with the default set a tab
				// (9) becomes the placeholder.
				if( Array.IndexOf(nonPrintable, c) > -1 )
					s += placeholder;
				else
					s += c;
			}
			return s;
		}

		private static FormatUtils defaultInstance = new FormatUtils();
		public static FormatUtils Default {
			 get { return defaultInstance; }
		}
   }
}
