using System.Collections.Generic;
using System.Net.Mime;

namespace Quarizo
{
    public class EncodedFieldsHeaderParser : FieldsHeaderParser
    {
        /// <summary>
        /// The splitter rejects every separator, so the whole value stays one field.
        /// </summary>
        protected override IEnumerable<HeaderField> ReadHeaderFields(string text)
        {
            // for encoded fields headers (such as X-Content-Description), we don't want to split it using a comma...
            return HeaderSerializer.ReadFields(text, delegate(object obj) { return false; }, true);
        }
    }
}
