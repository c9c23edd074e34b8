using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Web.Atom
{
	/// <summary>
	/// Holds the metadata of an Atom feed.
	/// </summary>
	public class FeedInfo : Construct
	{
        /// <summary>
        /// Gets or sets a collection of authors.
        /// </summary>
        [XmlElement("author")]
        public List<Person> Authors
        {
            get { return authors; }
            set { authors = value; }
        }
        private List<Person> authors;

        /// <summary>
        /// Gets or sets a collection of contributors.
        /// </summary>
        [XmlElement("contributor")]
        public List<Person> Contributors
        {
            get { return contributors; }
            set { contributors = value; }
        }
        private List<Person> contributors;

        /// <summary>
        /// Gets or sets the generator information.
        /// </summary>
        [XmlElement("generator")]
        public Generator Generator
        {
            get { return generator; }
            set { generator = value; }
        }
        private Generator generator;

        /// <summary>
        /// Gets or sets the element's iconic image.
        /// </summary>
        [XmlElement("icon")]
        public Icon Icon
        {
            get { return icon; }
            set { icon = value; }
        }
        private Icon icon;

        /// <summary>
        /// Gets or sets the element's globally unique URI identifier.
        /// </summary>
        [XmlElement("id")]
        public Id Id
        {
            get { return id; }
            set { id = value; }
        }
        private Id id;

        /// <summary>
        /// Gets or sets the element's links.
        /// </summary>
        [XmlElement("link")]
        public LinkList Links
        {
            get { return links; }
            set { links = value; }
        }
        private LinkList links;

        /// <summary>
        /// Gets or sets the element's logo image.
        /// </summary>
        [XmlElement("logo")]
        public Logo Logo
        {
            get { return logo; }
            set { logo = value; }
        }
        private Logo logo;

        /// <summary>
        /// Gets or sets the element's rights or copyright statement.
        /// </summary>
        [XmlElement("rights")]
        public Text Rights
        {
            get { return rights; }
            set { rights = value; }
        }
        private Text rights;

        /// <summary>
        /// Gets or sets the element's subtitle content.
        /// </summary>
        [XmlElement("subtitle")]
        public Text SubTitle
        {
            get { return subtitle; }
            set { subtitle = value; }
        }
        private Text subtitle;

        /// <summary>
        /// Gets or sets the element's title text.
        /// </summary>
        [XmlElement("title")]
        public Text Title
        {
            get { return title; }
            set { title = value; }
        }
        private Text title;

        /// <summary>
        /// Gets or sets the element's title as an XML encoded string.
        /// </summary>
        [XmlIgnore]
        public string TitleText
        {
            get { return Text.AsText(this.Title); }
            set { this.Title = new Text(value); }
        }

        /// <summary>
        /// Gets or sets the element's title as an HTML encoded string.
        /// </summary>
        [XmlIgnore]
        public string TitleHtml
        {
            get { return Text.AsHtml(this.Title); }
            set { this.Title = new Text(value, true); }
        }

        /// <summary>
        /// Gets or sets the element's last update date and time.
        /// </summary>
        [XmlElement("updated")]
        public Date Updated
        {
            get { return updated; }
            set { updated = value; }
        }
        private Date updated;

        /// <summary>
        /// Returns a human readable string for this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (string.Format("{0} \"{1}\"", this.GetType().Name, this.title));
        }

        /// <summary>
        /// Gets or sets the element's self href address.
        /// </summary>
        [XmlIgnore]
        public string SelfLinkHref
        {
            get
            {
                if (Links == null)
                    return (null);

                // Lookup goes through the LinkList indexer by rel, which is taken to give null
                // when there is no self link.
                Link selfLink = Links["self"];
                if (selfLink == null)
                    return (null);
                return (selfLink.Href);
            }
            set
            {
                // Like the getter, a missing list is created so the first address set on a new
                // object works.
                if (Links == null)
                    Links = new LinkList();

                Link selfLink = Links["self"];
                // Only the first self link is updated; a new one is added with no title or type
                // when none exists.
                if (selfLink == null)
                    Links.Add(new Link("self", value, null, null));
                else
                    selfLink.Href = value;
            }
        }
    }
}
