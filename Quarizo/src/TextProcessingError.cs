/*
 * Parses error lines of the form file:line:position:message into TextProcessingError objects,
 * which Describe.TextProcessingError renders with the offending source line. Parsing produces one
 * object per line lazily, so a malformed line throws only when enumeration reaches it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Quarizo
{
    /// <summary>
    /// Describes an error in text processing
    /// </summary>
    public class TextProcessingError
    {
        private string file;
        private int line;
        private int position;
        private string message;

        public string File
        {
            get { return file; }
            set { file = value; }
        }

        public int Line
        {
            get { return line; }
            set { line = value; }
        }

        public int Position
        {
            get { return position; }
            set { position = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public void ParseError(string text)
        {
            Regex rx = new Regex(@"(?<file>.*)\:(?<line>\d+)\:(?<pos>\d+)\:(?<msg>.*$)");
            Match m = rx.Match(text);

            if (!m.Success)
            {
                throw new ApplicationException("Could not parse any text error information from: " + text);
            }

            file = m.Groups["file"].Value;
            line = Convert.ToInt32(m.Groups["line"].Value);
            position = Convert.ToInt32(m.Groups["pos"].Value);
            message = m.Groups["msg"].Value;
        }

        public TextProcessingError(string errorText)
        {
            ParseError(errorText);
        }

        public static IEnumerable<TextProcessingError> ParseTextProcessingErrors(TextReader reader)
        {
            string line = reader.ReadLine();

            while (line != null)
            {
                TextProcessingError tpe = new TextProcessingError(line);

                yield return tpe;

                line = reader.ReadLine();
            }
        }

        public static IEnumerable<TextProcessingError> ParseTextProcessingErrors(string text)
        {
            // Wraps the text in a StringReader; lines are still parsed one at a time as the result
            // is enumerated.
            StringReader strr = new StringReader(text);
            return ParseTextProcessingErrors(strr);
        }
    }
}
