using System;
using System.Xml.Serialization;

namespace Quarizo.Web.Atom
{
	/// <summary>
	/// Represents a feed in the legacy Atom 0.3 format.
	/// </summary>
	[XmlRootAttribute("feed", Namespace = "http://purl.org/atom/ns#")]
    public class LegacyFeed : Feed
	{
        /// <summary>
        /// Gets or sets the element's version attribute.
        /// </summary>
        [XmlAttribute("version")]
        public string Version
        {
            // This class reuses Feed's members and only adds the 0.3 elements; the root namespace
            // differs from the 1.0 feed.
            get { return version; }
            set { version = value; }
        }
        string version;

        /// <summary>
        /// Gets or sets the element's copyright value.
        /// </summary>
        [XmlElement("copyright")]
        public string Copyright
        {
            get { return copyright; }
            set { copyright = value; }
        }
        string copyright;

        /// <summary>
        /// Gets or sets the element's tagline value.
        /// </summary>
        [XmlElement("tagline")]
        public string Tagline
        {
            get { return tagline; }
            set { tagline = value; }
        }
        string tagline;

        /// <summary>
        /// Gets or sets the element's modified element.
        /// </summary>
        [XmlElement("modified")]
        public Date Modified
        {
            get { return modified; }
            set { modified = value; }
        }
        private Date modified;
	}
}
