/*
 * Plain serializable description of a resource attribute: whether several values are allowed, a
 * description text and an arbitrary opaque value, each mapped to an XML element, with the opaque
 * value hidden from property browsing.
 */
using System.Xml.Serialization;

namespace Quarizo.Model
{
    public class ResourceAttributeDefinition
    {
        private bool allowMultiple;
        private string description;
        private object opaqueData;

        [XmlElement("allowmultiple")]
        public bool AllowMultiple
        {
            get { return allowMultiple; }
            set { allowMultiple = value; }
        }

        [XmlElement("description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }


        [XmlElement("opaque")]
        [System.ComponentModel.Browsable(false)]
        public object OpaqueData
        {
            get { return opaqueData; }
            set { opaqueData = value; }
        }
    }
}
