/*
 * Hooks XmlSerializer deserialization events so that XML the target types do not map is logged and
 * recorded. The constructor stores the debug level and title, then installs the handlers on the
 * inherited CurrentXmlDeserializationEvents. For each unknown element or attribute, the handler
 * stores the serializer's expected-names text under the node's slash-joined path, and
 * DescribeExpected turns those dictionaries into a text report. xmlDebugLevel controls logging: 0
 * logs nothing, 1 logs brief lines, and above 1 adds detail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using log4net;

namespace Quarizo
{
    public class DebugApolloDataReader : ApolloDataReader
    {
        /// <summary>
        /// A single logger named after this class, shared by all instances.
        /// </summary>
        readonly static ILog log = LogManager.GetLogger((MethodBase.GetCurrentMethod().DeclaringType));
        string ms;
        int xmlDebugLevel = 0;
        /// <summary>
        /// These dictionaries grow over the reader's lifetime, and nothing in this class clears
        /// them.
        /// </summary>
        public IDictionary<string, string> ExpectedElements = new Dictionary<string, string>();
        public IDictionary<string, string> ExpectedAttributes = new Dictionary<string, string>();

        public DebugApolloDataReader(int xmlDebugLevel, string documentTitle)
        {
            DocumentTitle = documentTitle;
            this.xmlDebugLevel = xmlDebugLevel;
            CurrentXmlDeserializationEvents = GetXmlDeserializationEvents();
        }

        public string DocumentTitle
        {
            get { return ms; }
            set { ms = value; }
        }

        /// <summary>
        /// The delegates are bound to this instance, so they read its current level, title and
        /// dictionaries when each event fires.
        /// </summary>
        protected XmlDeserializationEvents GetXmlDeserializationEvents()
        {
            return new XmlDeserializationEvents()
            {
                OnUnknownAttribute = new XmlAttributeEventHandler(OnUnknownAttribute),
                OnUnknownElement = new XmlElementEventHandler(OnUnknownElement),
                OnUnreferencedObject = new UnreferencedObjectEventHandler(OnUnreferencedObject)
            };
        }

        public int XmlDebugLevel { get { return xmlDebugLevel; } }

        public string DescribeExpected(IDictionary<string, string> dictionary)
        {
            return DescribeExpected(dictionary, "\t");
        }
        /// <summary>
        /// Empty dictionary gives "". For key "root/item/Foo" with value "Path" the line is
        /// "\tEncountered: 'root/item/Foo'(Expected Path)" followed by a newline, with no space
        /// before the parenthesis.
        /// </summary>
        public string DescribeExpected(IDictionary<string, string> dictionary, string prefix)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string key in dictionary.Keys)
            {
                sb.Append(prefix);
                sb.AppendFormat("Encountered: '{0}'", key);
                sb.AppendFormat("(Expected {0})", dictionary[key]);
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Climbs ParentNode and inserts each name at the front, so the path reads outermost first:
        /// element Foo under item under root gives "root/item/Foo". An XmlAttribute's ParentNode is
        /// null, so an attribute key is just its own name.
        /// </summary>
        protected string DescribeNodePosition(XmlNode node)
        {
            List<string> parts = new List<string>();
            parts.Add(node.Name);
            XmlNode nd = node.ParentNode;
            while (nd != null)
            {
                parts.Insert(0, nd.Name);
                nd = nd.ParentNode;
            }

            return string.Join("/", parts.ToArray());
        }

        private void OnUnreferencedObject(object sender, UnreferencedObjectEventArgs e)
        {
            // Both branches log the same message, so any level above 0 produces identical output.
            if (xmlDebugLevel > 1)
            {
                log.InfoFormat("{0}: Unreferenced object:{1} {2}", DocumentTitle, e.UnreferencedObject, e.UnreferencedId);

            }
            else if (xmlDebugLevel > 0)
            {
                log.InfoFormat("{0}: Unreferenced object:{1} {2}", DocumentTitle, e.UnreferencedObject, e.UnreferencedId);
            }
        }

        private void OnUnknownNode(object sender, XmlNodeEventArgs e)
        {
            if (xmlDebugLevel > 1)
            {
                // "{{{4}}}" puts literal braces around the object's text, for example
                // "{Quarizo.Apollo.RegistryItem}".
                log.InfoFormat(DocumentTitle + ":{0}:{1} Unknown {2}: '{3}' (Deserializing:{{{4}}}, Text:'{5}'",
                    e.LineNumber, e.LinePosition, e.NodeType, e.LocalName, e.ObjectBeingDeserialized, e.Text);
            }
            else if (xmlDebugLevel > 0)
            {
                log.InfoFormat(DocumentTitle + ":{0}:{1} Unknown {2}: '{3}'",
                    e.LineNumber, e.LinePosition, e.NodeType, e.LocalName);
            }
        }

        private void OnUnknownElement(object sender, XmlElementEventArgs e)
        {
            string key = DescribeNodePosition(e.Element);
            // Only the first report for a path is kept; later hits at the same path do not
            // overwrite it.
            if (!ExpectedElements.ContainsKey(key))
            {
                ExpectedElements[key] = e.ExpectedElements;
            }
            if (xmlDebugLevel > 1)
                log.InfoFormat(DocumentTitle + ":{0}:{1} Unknown Element '{2}' (Expected:'{3}', Deserializing:{{{4}}})",
                    e.LineNumber, e.LinePosition, e.Element.Name, e.ExpectedElements, e.ObjectBeingDeserialized);
            else if (xmlDebugLevel > 0)
                log.InfoFormat(DocumentTitle + ":{0}:{1} Unknown Element '{2}'",
                    e.LineNumber, e.LinePosition, e.Element.Name);

        }

        private void OnUnknownAttribute(object sender, XmlAttributeEventArgs e)
        {
            string key = DescribeNodePosition(e.Attr);
            // Attribute keys carry no element path, so same-named attributes on different elements
            // share one entry.
            if (!ExpectedAttributes.ContainsKey(key))
            {
                ExpectedAttributes[key] = e.ExpectedAttributes;
            }
            if (xmlDebugLevel > 1)
                log.InfoFormat(DocumentTitle + ":{0}:{1} Unknown Attribute '{2}' (Expected:{3}, Deserializing:{{{4}}}",
                    e.LineNumber, e.LinePosition, e.Attr.Name, e.ExpectedAttributes, e.ObjectBeingDeserialized);
            else if (xmlDebugLevel > 0)
                log.InfoFormat(DocumentTitle + ":{0}:{1} Unknown Attribute '{2}'",
                    e.LineNumber, e.LinePosition, e.Attr.Name);

        }

    }
}
