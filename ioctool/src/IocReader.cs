using System;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Linq.Expressions;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// Reads an indicator, or its id, name and time, from a resource document. The indicator
    /// element is looked for under /resource in the IOC namespace.
    /// </summary>
    public class IocReader
    {
        public IocReader()
        {
            // "{0}" takes IocNamespacePrefix, so the defaults expand to "/resource/mioc:ioc".
            IocXPath = @"/resource/{0}:ioc";
            IocNamespacePrefix = "mioc";
            // One serializer is created per reader and reused for every read.
            iocXs = new XmlSerializer(typeof(IndicatorOfCompromise));
        }

        public string IocXPath { get; set; }
        public string IocNamespacePrefix { get; set; }

        private XmlSerializer iocXs;
        public XmlSerializer Serializer { get { return iocXs; } }

        /// <summary>
        /// Reads an indicator from an OpenIOC_1.1 document straight from an XmlReader stream.
        /// </summary>
        /// <param name="xr">an XmlReader.</param>
        /// <returns>an Indicator.</returns>
        public virtual Quarizo.Model.IndicatorOfCompromise ReadIndicatorFromIocResource(XmlReader xr)
        {
            XmlDocument xd = new XmlDocument();
            xd.Load(xr);
            return ReadIndicatorFromIocResource(xd);
        }

        /// <summary>
        /// Reads an IocEntry from an OpenIOC_1.1 document straight from an XmlReader stream.
        /// </summary>
        /// <param name="xr">an XmlReader.</param>
        /// <returns>an IocEntry.</returns>
        public virtual IOCEntry ReadIocEntryFromIocResource(XmlReader xr)
        {
            XmlDocument xd = new XmlDocument();
            xd.Load(xr);
            return ReadIocEntryFromIocResource(xd);
        }

        /// <summary>
        /// Creates a namespace manager for the document with the IOC namespace
        /// registered under IocNamespacePrefix.
        /// </summary>
        /// <param name="doc">the document.</param>
        /// <returns>the namespace manager.</returns>
        public virtual XmlNamespaceManager ConfigureIocNamespaces(XmlDocument doc)
        {
            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            string prefix = IocNamespacePrefix;
            // The configured prefix is bound to the IOC namespace, so any prefix used in IocXPath
            // must equal IocNamespacePrefix.
            xmlns.AddNamespace(prefix, @"http://schemas.quarizo.com/2010/ioc");
            prefix = xmlns.LookupPrefix(@"http://schemas.quarizo.com/2010/ioc");
            return xmlns;
        }

        public virtual Quarizo.Model.IndicatorOfCompromise ReadIndicatorFromIocResource(XmlDocument doc)
        {
            var xmlns = ConfigureIocNamespaces(doc);
            string iocXPath = string.Format(IocXPath, IocNamespacePrefix);
            XmlNode ioc = doc.SelectSingleNode(iocXPath, xmlns);
            if (ioc == null)
            {
                // Covers a document whose root is the indicator itself. The literal "mioc" prefix
                // resolves only while IocNamespacePrefix is "mioc"; otherwise the XPath throws.
                ioc = doc.SelectSingleNode(@"/mioc:ioc", xmlns);
            }
            if (ioc == null)
            {
                throw new ApplicationException(string.Format("XPath \"{0}\" selected zero nodes for ioc.", iocXPath));
            }
            // The node is re-read from its outer XML so the serializer sees the indicator element
            // as the root.
            StringReader tr = new StringReader(ioc.OuterXml);
            object ioco = iocXs.Deserialize(tr);
            // Null if the deserialized object is not an IndicatorOfCompromise.
            return ioco as Quarizo.Model.IndicatorOfCompromise;
        }

        /// <summary>
        /// Attempts to read the id, name and last modified time from an OpenIOC_1.1 document.
        /// </summary>
        /// <param name="doc">an OpenIOC_1.1 document as an XmlDocument.</param>
        /// <returns>the entry for the document.</returns>
        public virtual IOCEntry ReadIocEntryFromIocResource(XmlDocument doc)
        {
            IOCEntry entry = new IOCEntry();
            var xmlns = ConfigureIocNamespaces(doc);
            string iocXPath = string.Format(IocXPath, IocNamespacePrefix);
            XmlNode ioc = doc.SelectSingleNode(iocXPath, xmlns);
            // The root-level fallback is not tried here. A bare indicator document goes to the
            // resource-attribute branch below.
            if (ioc != null)
            {
                StringReader sr = new StringReader(ioc.OuterXml);
                object ioco = iocXs.Deserialize(sr);
                var indicator = ioco as Quarizo.Model.IndicatorOfCompromise;
                entry.Id = indicator.Id;
                entry.Name = indicator.ShortDescription;
                entry.LastModified = indicator.LastModified;
            }
            else
            {
                // With no embedded indicator, name, uid and updated come from the resource
                // element. Each missing one leaves its field null.
                XmlNode resourceName = doc.SelectSingleNode(@"/resource/@name");
                if (resourceName != null)
                {
                    entry.Name = resourceName.Value;
                }
                XmlNode resourceUid = doc.SelectSingleNode(@"/resource/uid");
                if (resourceUid != null)
                {
                    // InnerXml keeps any markup inside uid as text.
                    entry.Id = resourceUid.InnerXml;
                }
                XmlNode updated = doc.SelectSingleNode(@"/resource/@updated");
                if (updated != null)
                {
                    // Parsed with the current culture; unparseable text throws FormatException.
                    entry.LastModified = DateTime.Parse(updated.Value);
                }
            }

            return entry;
        }

        public virtual Quarizo.Model.IndicatorOfCompromise ReadIndicatorFromIocResourceXmlString(string xml)
        {
            // Both readers are disposed only after the document has been fully loaded from them.
            using (StringReader sr = new StringReader(xml))
            using (XmlReader xrIoc = XmlReader.Create(sr))
            {
                return ReadIndicatorFromIocResource(xrIoc);
            }
        }

        /// <summary>
        /// Reads an IocEntry from an Ioc Resource serialized as a string.
        /// </summary>
        /// <param name="xml">an Ioc Resource serialized as a string.</param>
        /// <returns>the entry for the document.</returns>
        public virtual IOCEntry ReadIocEntryFromIocResource(string xml)
        {
            using (StringReader sr = new StringReader(xml))
            using (XmlReader xrIoc = XmlReader.Create(sr))
            {
                return ReadIocEntryFromIocResource(xrIoc);
            }
        }

        /// <summary>
        /// The read-only normal xpath expression for a resource attribute. Expects
        /// a single string parameter to correspond to the attribute name.
        /// </summary>
        public const string SelectResourceAttributeXPathFormat = @"//resource/@{0}";

        /// <summary>
        /// Sets the value of a resource attribute.
        /// </summary>
        /// <param name="xd">the document to modify.</param>
        /// <param name="attributeName">the attribute name.</param>
        /// <param name="value">the new value.</param>
        /// <returns>false if the attribute does not exist, true otherwise.</returns>
        public bool SetResourceAttribute(XmlDocument xd, string attributeName, string value)
        {
            var xmlns = ConfigureIocNamespaces(xd);

            // Only the first matching attribute anywhere in the document is changed; a missing
            // attribute is never created. attributeName goes into the XPath unescaped, so it must
            // be a valid attribute name, e.g. "name" gives "//resource/@name".
            XmlNode xa = xd.SelectSingleNode(string.Format(SelectResourceAttributeXPathFormat, attributeName));
            if (xa == null)
            {
                return false;
            }

            xa.Value = value;
            return true;
        }
    }
}
