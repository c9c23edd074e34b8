/*
 * Holds a header's name and its unparsed value text, and ToString writes them as "Name: Value";
 * FieldsHeader extends it with parsed fields.
 */
namespace Quarizo
{
    public class Header
    {
        string name;
        string val;

        /// <summary>
        /// Creates a new instance of the Header class.
        /// </summary>
        public Header()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Parsers store the raw input text here; the property is virtual, so a subclass may
        /// override it.
        /// </summary>
        public virtual string Value
        {
            get { return val; }
            set { val = value; }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", Name, Value);
        }
    }
}
