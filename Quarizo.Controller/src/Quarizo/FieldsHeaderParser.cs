using System.Collections.Generic;
using System.Net.Mime;

namespace Quarizo
{
    /// <summary>
    /// The parser for headers with multiple comma separated "values" (see HTTP/1.1 protocol specification 4.2, for example)
    /// </summary>
    public class FieldsHeaderParser : IHeaderParser
    {
        /// <summary>
        /// Derived parsers override this to change how the text is split into fields.
        /// </summary>
        protected virtual IEnumerable<HeaderField> ReadHeaderFields(string text)
        {
            return HeaderSerializer.ReadFields(text);
        }

        /// <summary>
        /// Parses the header value text into its multiple defined header value fields and parameters (such as q-values)
        /// </summary>
        /// <remarks>
        /// This will treat null or empty strings just as if they were valid input - breaking no rules
        /// </remarks>
        /// <param name="headerName"></param>
        /// <param name="text"></param>
        /// <returns>parse FieldsHeader object</returns>
        /// <returns>if the input text is a quoted "encoded word", it will be decoded</returns>
        public Header Parse(string headerName, string text, bool throwOnError)
        {
            FieldsHeader header = new FieldsHeader();
            header.Name = headerName;
            // The raw text is kept alongside the parsed fields.
            header.Value = text;

            // The fields are copied into a new list, so later changes to the list do not touch the
            // reader's output.
            HeaderFieldList hfl = new HeaderFieldList(this.ReadHeaderFields(text));
            header.Fields = hfl;

            return header;
        }
    }
}
