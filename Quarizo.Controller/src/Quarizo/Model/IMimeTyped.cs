/*
 * Declares one settable string property holding a MIME type.
 */
using System.Xml.Serialization;

namespace Quarizo.Model
{
    public interface IMimeTyped
    {
        string MimeType { get; set; }
    }
}
