namespace Quarizo
{
    /// <summary>
    /// Represents a header with one or more fields and, possibly, parameters (such as q-values).
    /// </summary>
    public class FieldsHeader : Header
    {
        #region Public Members
        /// <summary>
        /// Value keeps the raw text the header was parsed from. Fields holds the parsed fields, and
        /// ToString serializes from those instead.
        /// </summary>
        HeaderFieldList fields;

        /// <summary>
        /// Gets or sets the collection of fields associated with the header.
        /// </summary>
        public HeaderFieldList Fields
        {
            get { return fields; }
            set { fields = value; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gives "Name: " with nothing after it when Fields is null.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}: {1}", Name, Fields == null ? string.Empty : Fields.ToString());
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// The cast cannot fail because FieldsHeaderParser always returns a FieldsHeader.
        /// </summary>
        public static FieldsHeader Parse(string header, string text)
        {
            FieldsHeaderParser parser = new FieldsHeaderParser();
            Header HeaderParsed = parser.Parse(header, text, true);
            return (FieldsHeader)HeaderParsed;
        }
        #endregion
    }
}
