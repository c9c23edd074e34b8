using System.Xml.XPath;
using System.Xml.Serialization;
using System.Data.Sql;
using System.Xml.Schema;
using System.Runtime.CompilerServices;

namespace Quarizo.Model
{
    /// <summary>
    /// Encapsulates the binary content data hanging off a document.
    /// </summary>
    [XmlRoot("content")]
    public partial class Content : Resource
    {
    }
}
