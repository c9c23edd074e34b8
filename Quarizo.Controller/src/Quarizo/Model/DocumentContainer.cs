using System.Xml.Serialization;

namespace Quarizo.Model
{
    /// <summary>
    /// Custom container that also has methods for working with documents/identity within the container as well as
    /// converting b/w string representation of XML data.
    /// </summary>
    [XmlRoot("documents")]
    public class DocumentContainer : VirtualizedResourceContainer<Document>
    {
        /// <summary>
        /// Holds documents and is serialized under the "documents" root element.
        /// </summary>
        public DocumentContainer()
        {

        }

    }
}
