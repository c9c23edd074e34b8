using System.Collections.Generic;
using System.Text;

namespace Quarizo
{
    /// <summary>
    /// Represents a header field value list, allows the header fields to be
    /// serialized directly into a header value string using ToString()
    /// </summary>
    public class HeaderFieldList : List<HeaderField>
    {
        bool suppressFieldEncode = false;

        public bool SuppressFieldEncode
        {
            get { return suppressFieldEncode; }
            set { suppressFieldEncode = value; }
        }

        public HeaderFieldList()
        {
        }

        public HeaderFieldList(IEnumerable<HeaderField> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Serializes the collection of header fields into a header value string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each field is written as the encoded field followed by ;name="encoded value" for
            // every value of every parameter. Fields are joined with ", ". For example, text/html
            // with q=0.5 becomes text/html;q="0.5".
            List<string> vals = this.ConvertAll(delegate(HeaderField hf)
            {
                StringBuilder sb = new StringBuilder();

                string field = HeaderSerializer.HeaderEncode(hf.Field);
                sb.Append(field);

                if (hf.ParameterValues != null)
                    foreach (string k in hf.ParameterValues.AllKeys)
                    {
                        string[] vs = hf.ParameterValues.GetValues(k);
                        foreach (string v in vs)
                        {
                            // Parameter names are written as they are, unencoded. Only the values are
                            // encoded and quoted.
                            sb.AppendFormat(";{0}=\"{1}\"", k, HeaderSerializer.HeaderEncode(v));
                        }
                    }
                return sb.ToString();
            });
            return CollectionUtils.Join(vals, ", ");
            
        }
    }
}
