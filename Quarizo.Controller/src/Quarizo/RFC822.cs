/*
 * Escapes backslashes and double quotes with a backslash for use in a quoted value, and Unquote
 * reverses both replacements.
 */
namespace Quarizo
{
    public static class Rfc822 {
        /// <summary>
        /// Backslashes are doubled first so the escapes added for quotes are not doubled again. For
        /// example, a"b\ becomes a\"b\\.
        /// </summary>
        public static string QuoteValue(string text) {
            string result = text.Replace("\\", "\\\\" );
            result = result.Replace("\"", "\\\"");
            return result;
        }

        public static string Unquote(string quotedText) {
            string result = quotedText.Replace("\\\\", "\\");
            result = result.Replace( "\\\"", "\"" );
            return result;
        }
    }
}
