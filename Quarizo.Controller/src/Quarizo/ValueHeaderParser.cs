namespace Quarizo
{
    /// <summary>
    /// Creates Header objects that store the string value verbatim (no decoding or processing at all)
    /// </summary>
    public class ValueHeaderParser : IHeaderParser
    {
        /// <summary>
        /// just returns a "FieldHeader" as the header value with no parsing
        /// </summary>
        /// <param name="headerName"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public Header Parse(string headerName, string text, bool throwOnError)
        {
            // No parsing is done, so throwOnError has no effect and nothing here throws.
            return new Header() { Name=headerName, Value=text };
        }
    }
}
