/*
 * Declares a settable XmlAttribute array and a method that looks up one attribute's string value
 * by namespace URI and name.
 */
using System.Xml;

namespace Quarizo.Web.Atom
{
    public interface IForeignXmlAttributes
    {
        XmlAttribute[] Attributes { get; set; }

        string GetAttributeValue( string nsUri, string name );
    }
}
