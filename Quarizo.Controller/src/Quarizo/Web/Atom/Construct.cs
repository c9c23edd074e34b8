/*
 * Base type for Atom model classes: it stores xml:base and xml:lang as attributes in the XML
 * namespace, gathers any other attributes through XmlAnyAttribute, and looks those up by namespace
 * and local name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Quarizo.Web.Atom
{
  /// <summary>
  /// Base class for every element in the atom xml that can have text data (which is every one
  /// of them)
  /// </summary>
  public class Construct : IXmlLocalizable, IForeignXmlAttributes
  {
    private string xmlBase;
    private string xmlLang;

    [XmlAttribute("base", Namespace = "http://www.w3.org/XML/1998/namespace")]
    public string XmlBase
    {
      get { return this.xmlBase; }
      set { this.xmlBase = value; }
    }

    [XmlAttribute("lang", Namespace = "http://www.w3.org/XML/1998/namespace")]
    public string XmlLang
    {
      get { return this.xmlLang; }
      set { this.xmlLang = value; }
    }

    /// <summary>
    /// May be null, which the lookup below treats as having no attributes.
    /// </summary>
    private XmlAttribute[] xmlAttributes;
    [XmlAnyAttribute]
    public XmlAttribute[] Attributes
    {
      get { return this.xmlAttributes; }
      set { this.xmlAttributes = value; }
    }

    public string GetAttributeValue(string nsUri, string name)
    {
      if (this.Attributes == null)
      {
        return null;
      }
      // Returns the first match; a null nsUri matches attributes with no namespace, e.g. (null,
      // "rank") finds a bare rank="2" and returns "2".
      XmlAttribute xa = Array.Find(
          this.Attributes,
          delegate(XmlAttribute thisXa)
          {
            return thisXa.NamespaceURI == (nsUri ?? String.Empty) && thisXa.LocalName == name;
          });
      return xa == null ? null : xa.Value;
    }
  }
}
