using System.Collections.Specialized;

namespace Quarizo
{
    /// <summary>
    /// A single field of a header value plus its named parameters. A parameter name may hold
    /// several values.
    /// </summary>
    public class HeaderField
    {
        string header;
        string field;
        NameValueCollection parameterValues;

        /// <summary>
        /// Creates a new instance of the HeaderField class.
        /// </summary>
        public HeaderField()
        {
        }

        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        public string Field
        {
            get { return field; }
            set { field = value; }
        }

        /// <summary>
        /// May be null; HeaderFieldList.ToString then writes the field alone.
        /// </summary>
        public NameValueCollection ParameterValues
        {
            get { return parameterValues; }
            set { parameterValues = value; }
        }
    }
}
