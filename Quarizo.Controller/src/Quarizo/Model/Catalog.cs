using System;
using System.Xml.Serialization;
using System.Xml;

namespace Quarizo.Model
{
    /// <summary>
    /// Catalog of related resource entries.
    /// </summary>
    [XmlRoot("catalog")]
    [DataFormat(VendorScopedSubType = "catalog")]

    public class Catalog
    {
        /// <summary>
        /// All three values map to XML attributes on the catalog root element.
        /// </summary>
        string name;
        string type;
        string param;

        /// <summary>
        /// Name associated with this catalog
        /// </summary>

        [XmlAttribute("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Type associated with this catalog
        /// </summary>

        [XmlAttribute("type")]
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Identifies which portion of the response this catalog is associated
        /// with. For example, associated with the request parameter of the same name.
        /// </summary>

        [XmlAttribute("forParam")]
        public string Param
        {
            get { return param; }
            set { param = value; }
        }

        /// <summary>
        /// Represents a client catalog entry
        /// </summary>
        public class CatalogItem
        {
            string description;
            object content;

            /// <summary>
            /// Description of this option
            /// </summary>
            [XmlAttribute("desc")]
            public string Description
            {
                get { return description; }
                set { description = value; }
            }

            /// <summary>
            /// Content of this option
            /// </summary>
            [XmlText]
            public object Content
            {
                get { return content; }
                set { content = value; }
            }
        }
    }
}
