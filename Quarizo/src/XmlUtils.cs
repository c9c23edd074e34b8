/*
 * Derives XML node names from serialization attributes and rewrites XML so that its root element
 * declares the xsd, xsi and xs namespace prefixes. GetNodeName scans a type's or property's custom
 * attributes for XmlRoot, XmlAttribute or XmlElement and falls back to the member's own name. Each
 * EnsureNamespaces overload loads the whole document into an XmlDocument, adds the three
 * declarations to the root, and returns a new reader over the serialized text. The input is
 * therefore consumed in full, and the result is held in memory.
 */
namespace Quarizo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using System.Xml.Xsl;
    using System.Reflection;

    /// <summary>
    /// Provides useful utility functions for working with XML
    /// </summary>
    public class XmlUtils
    {
        // Methods
        public static string GetNodeName(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            // Passing true also collects attributes inherited from base types.
            return GetNodeName(type.GetCustomAttributes(true), type.Name);
        }

        public static string GetNodeName(PropertyInfo property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            return GetNodeName(property.GetCustomAttributes(true), property.Name);
        }

        public static string GetNodeName(IEnumerable attributes, string defaultName)
        {
            // The first matching attribute in enumeration order wins, so a member that carries
            // several of these attributes gets the name from whichever one the runtime lists
            // first.
            foreach (object attribute in attributes)
            {
                XmlRootAttribute root = attribute as XmlRootAttribute;
                if (root != null)
                {
                    return root.ElementName;
                }
                XmlAttributeAttribute xmlAttribute = attribute as XmlAttributeAttribute;
                if (xmlAttribute != null)
                {
                    return xmlAttribute.AttributeName;
                }
                XmlElementAttribute xmlElement = attribute as XmlElementAttribute;
                if (xmlElement != null)
                {
                    return xmlElement.ElementName;
                }
            }
            // Example: a class Order with none of these attributes yields "Order".
            return defaultName;
        }

        /// <summary>
        /// Ensure that the documents contains a set of namespaces which is required to XSD validation.
        /// </summary>
        public static XmlReader EnsureNamespaces(XmlReader xmlContent)
        {
            // Content was corrupted when the xsd and xsi namespaces were stripped, so they are declared
            // again on the root element below.
            xmlContent.LookupNamespace("xsd");
            xmlContent.LookupNamespace("xsi");
            
            var xmlDocument = new XmlDocument();
            // Loading reads the caller's reader to the end of its input.
            xmlDocument.Load(xmlContent);

            // An attribute with the xmlns prefix must be created in the reserved xmlns namespace;
            // the DOM rejects any other namespace for that prefix.
            XmlAttribute xsdAttribute = xmlDocument.CreateAttribute("xmlns", "xsd", "http://www.w3.org/2000/xmlns/");
            xsdAttribute.Value = "http://www.w3.org/2001/XMLSchema";
            XmlAttribute xsiAttribute = xmlDocument.CreateAttribute("xmlns", "xsi", "http://www.w3.org/2000/xmlns/");
            xsiAttribute.Value = "http://www.w3.org/2001/XMLSchema-instance";

            // Also declare the xs prefix; readers that expect it fail without it.
            XmlAttribute xsAttribute = xmlDocument.CreateAttribute("xmlns", "xs", "http://www.w3.org/2000/xmlns/");
            xsAttribute.Value = "http://www.w3.org/2001/XMLSchema";
            
            // If the root already has an attribute of the same name, Append replaces it rather
            // than adding a duplicate.
            xmlDocument.DocumentElement.Attributes.Append(xsdAttribute);
            xmlDocument.DocumentElement.Attributes.Append(xsiAttribute);
            xmlDocument.DocumentElement.Attributes.Append(xsAttribute);

            // The StringReader over the serialized document gives a fresh reader, positioned
            // before the root, that does not depend on the input.
            return XmlReader.Create(new StringReader(xmlDocument.OuterXml));
        }

        public static XmlReader EnsureNamespaces(string xmlFileName)
        {
            var xmlDocument = new XmlDocument();
            // With no resolver, DTDs and external entities that the file references are not
            // fetched while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(xmlFileName);

            XmlAttribute xsdAttribute = xmlDocument.CreateAttribute("xmlns", "xsd", "http://www.w3.org/2000/xmlns/");
            xsdAttribute.Value = "http://www.w3.org/2001/XMLSchema";
            XmlAttribute xsiAttribute = xmlDocument.CreateAttribute("xmlns", "xsi", "http://www.w3.org/2000/xmlns/");
            xsiAttribute.Value = "http://www.w3.org/2001/XMLSchema-instance";

            // Also declare the xs prefix; readers that expect it fail without it.
            XmlAttribute xsAttribute = xmlDocument.CreateAttribute("xmlns", "xs", "http://www.w3.org/2000/xmlns/");
            xsAttribute.Value = "http://www.w3.org/2001/XMLSchema";
            
            xmlDocument.DocumentElement.Attributes.Append(xsdAttribute);
            xmlDocument.DocumentElement.Attributes.Append(xsiAttribute);
            xmlDocument.DocumentElement.Attributes.Append(xsAttribute);

            return XmlReader.Create(new StringReader(xmlDocument.OuterXml));
        }
    }
}
