/*
 * Turns assorted values into human-readable text: byte sizes and transfer rates, plural phrases,
 * percentages, lists, dictionaries and XML nodes. It also formats error reports from XML schema
 * validation, XmlSerializer and text-processing tools, showing the offending source line with a
 * caret under the column. Byte sizes flow from RateInfo through AutoFormatSizeInBytes, which picks
 * a unit, to FormatSizeInBytes, which fills a unit template via FormatPlural. Nouns for plural
 * phrases come from DisplayAttribute when a type declares them. It also recognises HTML text,
 * extracts the summary of an HTML error page, and splits RFC 2253 distinguished names into their
 * parts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;

namespace Quarizo
{
    public class Describe
    {
        /// <summary>
        /// Units are decimal powers of 1000, not 1024: 1,500 bytes becomes "1.5 KB".
        /// </summary>
        private const long bytesPerKilobyte = 1000;
        private const long bytesPerMegabyte = 1000000;
        private const long bytesPerGigabyte = 1000000000;
        private const long bytesPerTerabyte = 1000000000000;

        private const string optionalDecimalPlaces = "{0:###,###,###,##0.##} ";

        /// <summary>
        /// Holds a line and column taken from a message containing "(line, pos)".
        /// XmlSerializerInvalidOperationException uses it to point into the source text.
        /// </summary>
        public class SourcePosition
        {
            private static Regex sourcePositionRegex = new Regex(@"\((?<line>\d+), (?<pos>\d+)\)");
            private int linePosition = 0;

            /// <summary>
            /// Gets or sets the LinePosition value.
            /// </summary>
            public int LinePosition
            {
                get { return linePosition; }
                set { linePosition = value; }
            }


            private int lineNumber = 0;

            /// <summary>
            /// Gets or sets the LineNumber value.
            /// </summary>
            public int LineNumber
            {
                get { return lineNumber; }
                set { lineNumber = value; }
            }
            public static SourcePosition Parse(string value)
            {
                // Only the first "(digits, digits)" group is used: "error at (12, 34)." gives
                // LineNumber 12 and LinePosition 34. A message without such a group yields null.
                Match m = sourcePositionRegex.Match(value);

                if (!m.Success)
                {
                    return null;
                }

                return new SourcePosition()
                {
                    LineNumber = Convert.ToInt32(m.Groups["line"].Value),
                    LinePosition = Convert.ToInt32(m.Groups["pos"].Value)
                };
            }
        }

        /// <summary>
        /// Converts an System.Xml.Schema.XmlSchemaException to a more readable format that can
        /// be parsed by Visual Studio.
        /// </summary>
        public static string XmlSchemaException(System.Xml.Schema.XmlSchemaException xse, string source)
        {
            try
            {
                if (xse == null)
                {
                    return null;
                }

                // Writes the caller's source into the exception object itself when it has none, so
                // later readers of xse.Source see it too.
                if (xse.Source == null)
                {
                    xse.Source = source;
                }

                // Produces "source:line,pos: message", for example "a.xsd:3,7: Invalid element".
                // The "source:" prefix is dropped when both Source values are null.
                string formattedMessage= string.Format("{0}{1},{2}: {3}",
                    xse.Source == null ? string.Empty : xse.Source + ":",
                    xse.LineNumber,
                    xse.LinePosition,
                    xse.Message);
                return formattedMessage; 
            }
            catch (Exception)
            {
                // Any failure while formatting yields null rather than an exception.
                return null;
            }
        }

        /// <summary>
        /// Converts a string with newlines and tabs into a string without those
        /// characters (replaced with an empty string).  The result string is also
        /// trimmed.
        /// </summary>
        public static string OneLine(string s)
        {
            if (s == null)
            {
                return null;
            }

            // The character class also contains '|', so pipe characters are removed along with
            // newlines and tabs. Carriage returns stay, and the final Trim strips spaces only.
            Regex rx = new Regex(@"[\n|\t]");
            string removed = rx.Replace(s, string.Empty);

            return removed.Trim(' ');
        }

        public static string IpHostEntry(IPHostEntry iphe)
        {
            if (iphe == null)
            {
                return null;
            }

            return CollectionUtils.Join(iphe.AddressList, ", ");
        }

        /// <summary>
        /// A null count gives null; otherwise the int overload is used.
        /// </summary>
        public static string Plural(int? count, Type t)
        {
            if (count.HasValue)
            {
                return Plural(count.Value, t);
            }
            return null;
        }

        public static string Plural(int count, Type t)
        {
            // Placeholders are {0} for the count, {1} for the singular noun and {2} for the plural
            // noun. A count of 1 gives "1 item", 5 gives "5 items", and 0 or a negative count
            // gives just "items" without the number.
            return Plural("{2}", "{2}", "{0} {1}", "{0} {2}", "item", "items", count, t);
        }

        public static string Plural(string lessThanZeroFormat, string zeroFormat, string oneFormat,
            string manyFormat, string defaultSingular, string defaultPlural, int count, Type t)
        {
            string formatToUse = "{0}";

            if (count < 0)
            {
                formatToUse = lessThanZeroFormat;
            }
            else if (count == 0)
            {
                formatToUse = zeroFormat;
            }
            else if ((count > 0) && (count < 2))
            {
                formatToUse = oneFormat;
            }
            else
            {
                formatToUse = manyFormat;
            }

            // Nouns declared through DisplayAttribute for t take precedence. A null or empty
            // result falls back to the supplied default, and each noun is resolved independently.
            string singularValue = DisplayAttribute.GetSingularNoun(t);

            if (string.IsNullOrEmpty(singularValue))
            {
                singularValue = defaultSingular;
            }

            string pluralValue = DisplayAttribute.GetPluralNoun(t);

            if (string.IsNullOrEmpty(pluralValue))
            {
                pluralValue = defaultPlural;
            }

            return string.Format(formatToUse, count, singularValue, pluralValue);
        }

        public static string Dictionary(System.Collections.IDictionary dict)
        {
            StringBuilder sb = new StringBuilder();
            CollectionUtils.WriteDictionary(sb, dict, "{0}\n_____________________________\n", "{0}\n\n");
            return sb.ToString();
        }

        public static string Dictionary(System.Collections.IDictionary dict,
            Converter<object, string> formatKey, Converter<object, string> formatValue )
        {
            StringBuilder sb = new StringBuilder();
           
            CollectionUtils.WriteDictionary(sb, dict, formatKey, formatValue);
            return sb.ToString();
        }

        public static string SingularNoun(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            string singular = DisplayAttribute.GetSingularNoun(obj.GetType());

            // Falls back to the runtime type's short Name when no singular noun is declared.
            if (string.IsNullOrEmpty(singular))
            {
                return obj.GetType().Name;
            }
            return singular;
        }

        public static string XmlSerializerInvalidOperationException(InvalidOperationException opex, string source)
        {
            if (opex == null)
            {
                return null;
            }

            // Without a "(line, pos)" in the message there is nothing to point at, so the full
            // exception text is returned.
            SourcePosition p = SourcePosition.Parse(opex.Message);

            if (p == null)
            {
                return opex.ToString();
            }

            // The output is the message followed by ":", then the inner exception's message
            // followed by ":", each on its own line, then the source line with the caret marker
            // from Source.
            return string.Format("{1}:{0}{2}:{0}{3}", Environment.NewLine,
                 opex.Message, opex.InnerException == null ? null : opex.InnerException.Message,
                 Source(source, p.LineNumber, p.LinePosition));
        }

        /// <summary>
        /// lineNumber counts from 1, and only the last line read is kept. A lineNumber of 0 leaves
        /// an empty line, and a number past the end gives null, which prints as empty. The marker
        /// is linePosition dashes followed by '^': position 3 gives "---^", with the caret under
        /// the fourth character.
        /// </summary>
        public static string Source(string src, int lineNumber, int linePosition)
        {
            StringReader sr = new StringReader(src);
            string line = string.Empty;
            while (lineNumber-- > 0)
            {
                line = sr.ReadLine();
            }

            string positionColumn = new string('-', linePosition);
            positionColumn += "^";

            string s = string.Format("{1}{0}{2}", Environment.NewLine, line,
                positionColumn);
            return s;
        }

        /// <summary>
        /// Formats a string with plural string content.
        /// </summary>
        public static string FormatPlural<T>(string format, T value, string replaceTerm, 
            string singularFormat, string pluralFormat, T pluralIfNot)
             where T : IComparable
        {
            // Any value other than pluralIfNot takes the plural format, so 0 and 2.5 are plural
            // and only an exact match is singular. Every occurrence of replaceTerm is replaced.
            if (value.CompareTo(pluralIfNot) != 0)
            {
                return format.Replace(replaceTerm, string.Format(pluralFormat,value));
            }

            return format.Replace(replaceTerm, string.Format(singularFormat,value));
        }


        /// <summary>
        /// IsHtml compares this against the start of the text, ignoring case.
        /// </summary>
        public static string HtmlDocType = "<!DOCTYPE HTML";

        public static string RateInfo(RateInfo ri)
        {
            switch (ri.Unit)
            {
                case "byte":

                    if (ri.Duration == TimeSpan.Zero)
                    {
                        return null;
                    }

                    // Computes bytes per second: a Value of 5,000,000 over 2 seconds gives
                    // 2,500,000, shown as "2.5 MB/sec". A zero duration returns null rather than
                    // dividing. Units other than "byte" fall back to RateInfo's own ToString.
                    return string.Format("{0}/sec", AutoFormatSizeInBytes((ulong)(ri.Value / ri.Duration.TotalSeconds)));
                default:
                    return ri.ToString();
            }
        }
        
        public static string AutoFormatSizeInBytes(long? sizeInBytes)
        {
            if (!sizeInBytes.HasValue)
            {
                return null;
            }

            return AutoFormatSizeInBytes(sizeInBytes.Value);
        }

        public static string AutoFormatSizeInBytes(long sizeInBytes)
        {
            return AutoFormatSizeInBytes((ulong)sizeInBytes);
        }

        public static string AutoFormatSizeInBytes(ulong? sizeInBytes)
        {
            if (!sizeInBytes.HasValue)
            {
                return null;
            }

            return AutoFormatSizeInBytes(sizeInBytes.Value);
        }

        public static string AutoFormatSizeInBytes(ulong sizeInBytes)
        {
            // Adding 2 moves values just below a boundary up one unit in the T, M and K tests. For
            // example, 999 gives newVal 1,001 and is shown as "1 KB" (0.999 rounded to two
            // places), while 998 stays "998 bytes". The gigabyte test uses the raw size.
            ulong newVal = sizeInBytes + 2;
            if (newVal > bytesPerTerabyte)
            {
                return FormatSizeInBytes("T", sizeInBytes);
            }
            else if (sizeInBytes > bytesPerGigabyte)
            {
                return FormatSizeInBytes("G", sizeInBytes);
            }
            else if (newVal > bytesPerMegabyte)
            {
                return FormatSizeInBytes("M", sizeInBytes);
            }
            else if (newVal > bytesPerKilobyte)
            {
                return FormatSizeInBytes("K", sizeInBytes);
            }

            // Sizes up to 998 use the long form, giving "1 byte" or "500 bytes"; the larger units
            // use abbreviations.
            return FormatSizeInBytes("YY", sizeInBytes);
        }

        /// <summary>
        /// format is a template whose unit terms are replaced in turn by sizeInBytes expressed in
        /// that unit. Doubled letters (TT, GG, MM, KK, YY) become long forms such as "2 gigabytes",
        /// and single letters become abbreviations such as "2 GB". Each doubled term is replaced
        /// before its single letter, so "GG" is not consumed as two "G"s. Output from an earlier
        /// replacement contains no later uppercase term. For example, "GG (YY)" with 1,000,000,000
        /// gives "1 gigabyte (1,000,000,000 bytes)".
        /// </summary>
        public static string FormatSizeInBytes(string format, ulong sizeInBytes)
        {
            string result = format;

            double bytes = sizeInBytes;
            double terabytes = bytes / bytesPerTerabyte;

            result = FormatPlural(result, terabytes, "TT", "{0:###,###,###,##0.##} terabyte", "{0:###,###,###,##0.##} terabytes", 1.0);
            result = FormatPlural(result, terabytes, "T", "{0:###,###,###,##0.##} TB", "{0:###,###,###,##0.##} TB", 1.0);

            double gigabytes = bytes / bytesPerGigabyte;

            result = FormatPlural<double>(result, gigabytes, "GG", "{0:###,###,###,##0.##} gigabyte", "{0:###,###,###,##0.##} gigabytes", 1.0);
            result = FormatPlural(result, gigabytes, "G", "{0:###,###,###,##0.##} GB", "{0:###,###,###,##0.##} GB", 1.0);

            double megabytes = bytes / bytesPerMegabyte;

            result = FormatPlural(result, megabytes, "MM", "{0:###,###,###,##0.##} megabyte", "{0:###,###,###,##0.##} megabytes", 1.0);
            result = FormatPlural(result, megabytes, "M", "{0:###,###,###,##0.##} MB", "{0:###,###,###,##0.##} MB", 1.0);

            double kilobytes = bytes / bytesPerKilobyte;

            result = FormatPlural(result, kilobytes, "KK", "{0:###,###,###,##0.##} kilobyte", "{0:###,###,###,##0.##} kilobytes", 1.0);
            result = FormatPlural(result, kilobytes, "K", "{0:###,###,###,##0.##} KB", "{0:###,###,###,##0.##} KB", 1.0);

            result = FormatPlural<double>(result, sizeInBytes, "YY", "{0:###,###,###,##0.##} byte", "{0:###,###,###,##0.##} bytes", 1.0);
            result = FormatPlural<double>(result, sizeInBytes, "Y", "{0:###,###,###,##0.##} B", "{0:###,###,###,##0.##} B", 1.0);

            return result;

        }

        public static string TextProcessingError(TextProcessingError error)
        {
            // Find line
            string lineText = null;

            try
            {
                int lineNumber = 0;
                using (StreamReader reader = new StreamReader(error.File))
                {
                    while (++lineNumber < error.Line)
                    {
                        reader.ReadLine();
                    }

                    lineText = reader.ReadLine();
                }
            }
            catch (Exception exc)
            {
                lineText = string.Format("{{{0}}}", exc);
            }

            // Position counts from 1: Position 5 gives "----^", with the caret under the fifth
            // character. A Position below 1 makes new string throw, and this happens outside the
            // try.
            string descr = string.Format("{0}^: {1}", new string('-', error.Position - 1), error.Message);

            // The result is "file:line:pos", the source line and the marked message, on three
            // lines separated by '\n'.
            return string.Format("{0}:{1}:{2}\n{3}\n{4}",
                error.File, error.Line, error.Position, lineText, descr);
        }

        public static bool IsHtml(string text)
        {
            // The DOCTYPE comparison ignores case. The "<html>" check is
            // lowercased first. Only leading '\n' characters are skipped.
            bool HtmlDocTypeFound =
                    text.TrimStart('\n').StartsWith(HtmlDocType, StringComparison.OrdinalIgnoreCase);

            bool OldStyleHtmlDocTypeFound =
                text.TrimStart('\n').ToLower().StartsWith("<html>");

            if (HtmlDocTypeFound)
                return true;

            return OldStyleHtmlDocTypeFound;
        }

        public static string GetTextFromHtml(string html)
        {
            return StringUtils.StripHTML(html, true, true, true, true, false, false, false, true, true, true);
        }

        /// <summary>
        /// Non-HTML text is returned unchanged. For HTML, only the contents of the summary div are
        /// kept, converted to plain text.
        /// </summary>
        public static string DjangoError(string text, out bool isHtml)
        {
            isHtml = IsHtml(text);

            if (!isHtml)
            {
                return text;
            }

            string summaryHtml = StringUtils.Between(text, "<div id=\"summary\">", "</div>");

            string summaryText = GetTextFromHtml(summaryHtml);
                        
            return summaryText;
        }

        /// <summary>
        /// Lists at most threshhold items and joins the last one with ", and". For example,
        /// ["a","b","c"] with threshhold 5 gives "a, b, and c"; five items with threshhold 2 give
        /// "a, b, and 3 more items"; three with threshhold 2 give "a, b, and 1 more item". An empty
        /// list gives "No Items".
        /// </summary>
        public static string ListToThresholdedString(List<string> strings, int threshhold)
        {
            string result = null;
            if (strings.Count == 0)
            {
                result = "No Items";
            }
            else if (strings.Count == 1)
            {
                result = strings[0];
            }
            else if (strings.Count <= threshhold)
            {
                int last;
                // In either branch last is Count - 1, since Count does not exceed threshhold here.
                // The items before it are joined, and it follows ", and".
                if (strings.Count < threshhold)
                {
                    last = strings.Count - 1;
                }
                else
                {
                    last = threshhold - 1;
                }

                result = string.Join(", ", strings.ToArray(), 0, last);

                result += string.Format(", and {0}", strings[last]);
            }
            else
            {
                int more = strings.Count - threshhold;

                result = string.Join(", ", strings.ToArray(), 0, threshhold);

                result += string.Format(", and {0} more item{1}", more, more > 1 ? "s" : string.Empty);
            }

            return result;
        }

        /// <summary>
        /// Parses a string formatted in RFC2253.  Returns a string value
        /// for each part in the RFC.
        /// </summary>
        public static System.Collections.Specialized.NameValueCollection RFC2253(string rfc2253string)
        {
            // Part names must be uppercase letters or digits. Values stop at a comma or
            // semicolon, so escaped or quoted values are cut short. A repeated part such as OU
            // collects every value under one key.
            Regex rx = new Regex(@"(?<part>[A-Z0-9]+)=(?<val>[^,;]*[^ ,;])");
            // For example, "CN=Server01, OU=Ops, OU=Dev" gives CN "Server01" and an OU key holding
            // both "Ops" and "Dev". The value pattern must end on a non-space character, so
            // trailing spaces are dropped.
            Match match = rx.Match(rfc2253string);
            System.Collections.Specialized.NameValueCollection col = new System.Collections.Specialized.NameValueCollection();
            for (; match.Success; match = match.NextMatch())
            {
                string part = match.Groups["part"].Value;
                string val = match.Groups["val"].Value;
                col.Add(part, val);
            }

            return col;

        }

        /// <summary>
        /// Parses a string formatted in RFC2253.  Returns a string value
        /// for each part in the RFC.
        /// </summary>
        public static string RFC2253Part(string rfc2253string, string part)
        {
            // The NameValueCollection indexer returns null for an absent part and joins repeated
            // parts with commas, so OU in the example above reads "Ops,Dev". Keys match regardless
            // of case.
            System.Collections.Specialized.NameValueCollection col = RFC2253(rfc2253string);
            return col[part];
        }

        public static string XmlAttribute(System.Xml.XmlAttribute xa)
        {
            // The value is inserted as it is, with no escaping of quotes.
            return string.Format("{0}=\"{1}\"", xa.Name, xa.Value);
        }

        /// <summary>
        /// For example, an element item with attributes id="1" and kind="x" gives item (id="1",
        /// kind="x").
        /// </summary>
        public static string XmlNode(System.Xml.XmlNode node)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("{0} (", node.Name);
            // Writes all but the last attribute followed by a separator, then the last one on its
            // own. A node with no attributes writes nothing between the parentheses.
            for (int i = 0; i < node.Attributes.Count - 1; i++)
            {
                sb.AppendFormat("{0}, ", XmlAttribute(node.Attributes[i]));
            }
            if (node.Attributes.Count > 0)
            {
                sb.Append(XmlAttribute(node.Attributes[node.Attributes.Count - 1]));
            }
            sb.Append(")");

            return sb.ToString();
        }

        public static string Percent(long current, long max)
        {
            return Percent(current, max, "[{0:##}%]", "[{0}]", string.Empty);
        }

        public static string Percent(long current, long max, string formatPercent,
            string formatCurrentOnly, string formatEmpty)
        {
            // A negative max means the total is unknown, so a non-negative current is shown alone,
            // for example "[512]". Otherwise the truncated percentage is shown: 1 of 3 gives
            // "[33%]", while 0% gives "[%]" because the "##" format prints nothing for zero.
            if (max < 0 && current >= 0)
            {
                return string.Format(formatCurrentOnly, current);
            }

            return string.Format(formatPercent, IntPercent(current, max));
        }

        public static int IntPercent(long current, long max)
        {
            // A zero max or a negative current returns current itself instead of a percentage,
            // which avoids dividing by zero. The float product is truncated, not rounded, so 2 of
            // 3 gives 66.
            if (max == 0 || current < 0)
            {
                return (int)current;
            }

            float per = ((float)current / (float)max) * 100f;

            return (int)per;
        }

    }
}
