using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml;
using Quarizo.Model;

namespace Quarizo.Web.Atom
{
    /// <summary>
    /// Represents the Atom Syndication Format's "feed" element.
    /// </summary>
	[XmlRootAttribute("feed", Namespace="http://www.w3.org/2005/Atom")]
	[Display("feed")]
    [XsdDataFormatAttribute("http://www.w3.org/2005/Atom", "feed",ContainerName="feed",MimeType="application/atom+xml")]
    public class Feed : FeedInfo, IValidatable, IDisplayable, IRemoteCachable, IAddressable
    {
        /// <summary>
        /// Searches for entries on the feed.
        /// </summary>
        public EntryList FindEntries()
        {
            return (this.Entries);
        }

        /// <summary>
        /// Returns a human readable string for this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return (this.TitleText);
        }

        /// <summary>
        /// Gets or sets the term used for a search data source.
        /// </summary>
        [XmlElement("query", Namespace = "urn:quarizo-intelligent-response")]
        public string SearchQuery { get; set; }

        /// <summary>
        /// Gets or sets the feed's virtualization info.
        /// </summary>
        [XmlElement("virt", Namespace = "urn:quarizo-intelligent-response")]
        public VirtualizationInfo VirtualizationInfo
        {
            get { return virtualizationInfo; }
            set { virtualizationInfo = value; }
        }
        private VirtualizationInfo virtualizationInfo;

        /// <summary>
        /// Sorts the entries and sets the oldest and newest entries.
        /// </summary>
        /// <param name="oldest"></param>
        /// <param name="newest"></param>
        public void SortEntries(out Entry oldest, out Entry newest)
        {
            // Sorting a copy keeps the feed's own entry order unchanged.
            EntryList tmp = new EntryList();
            if (this.Entries != null)
                tmp.AddRange(this.Entries);
            if (tmp.Count == 0)
            {
                oldest = null;
                newest = null;
                return;
            }
            // An entry with no Updated date is placed after dated entries, so undated
            // entries end up as "newest"; two undated entries compare as equal.
            tmp.Sort(delegate(Entry x, Entry y) // lowest to highest
            {
                if (x.Updated == null)
                    return (y.Updated == null ? 0 : 1);
                if (y.Updated == null)
                    return (-1);
                return (x.Updated.CompareTo(y.Updated));
            });
            oldest = tmp[0];
            // With one entry, oldest and newest are the same object.
            newest = tmp[tmp.Count-1];
        }

        /// <summary>
        /// Gets the most recent entry.
        /// </summary>
        /// <returns></returns>
        public Entry GetMostRecentEntry()
        {
            Entry oldest = null;
            Entry newest = null;
            SortEntries(out oldest, out newest);
            return (newest);
        }

        /// <summary>
        /// Gets or sets the foreign (non-Atom) elements of this element.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] ForeignElements
        {
            get { return foreignElements; }
            set { foreignElements = value; }
        }
        private XmlElement[] foreignElements;

        /// <summary>
        /// Adds an entry to the feed.
        /// </summary>
        /// <returns></returns>
        public Entry AddEntry(string title, string textContent)
        {
            return AddEntry(new Text(title), Content.Create(new Text(textContent)));
        }

        /// <summary>
        /// Adds an entry to the feed.
        /// </summary>
        /// <returns></returns>
        public Entry AddEntry(Text title, Content content)
        {
            // A null author is passed, so the entry holds one null author and still passes the
            // author rule in Validate.
            Entry entry = Entry.Create(null, content);
            entry.Title = title;
            // The feed is set here and again by EntryList.Add, because a list made just below has
            // its Feed set through the Entries setter.
            entry.Feed = this;
            if (Entries == null)
                Entries = new EntryList();
            Entries.Add(entry);
            return (entry);
        }

        /// <summary>
        /// Gets or sets a collection of entries.
        /// </summary>
		[XmlElement("entry")]
        public EntryList Entries
        {
            get 
            { 
                return entries; 
            }
            set 
            { 
                entries = value;
                // Assigning a list, as the serializer does, ties it to this feed so later Add
                // calls set each entry's Feed.
                if ( entries != null )
                    entries.Feed = this;
            }
        }
        private EntryList entries;

        /// <summary>
        /// Validates the feed data.
        /// </summary>
        public void Validate( )
        {
            // The "atom:feed" element is the document (i.e., top-level) element of an Atom Feed Document, acting as a container for metadata and data associated with the feed. 
            // Its element children include metadata elements, followed by zero or more atom:entry child elements.
            if ( Authors == null || Authors.Count < 1)
                if ( ( Entries == null || Entries.FindAll( delegate ( Entry entry ) { return ( entry.Authors != null && entry.Authors.Count > 0 ); } ).Count != Entries.Count ) )
                    if (OnValidationError("atom:feed elements MUST contain one or more atom:author elements, unless all of the atom:feed element's child atom:entry elements contain at least one atom:author element."))
                        return;
            
            // Similarly, it is RECOMMENDED that the atom:feed element contain at least one atom:link element with a rel attribute value of "self". 
            // This is the preferred URI for retrieving Atom Feed Documents representing this Atom feed.
            if ( Links == null || Links.Count <1 || Links.FindAll( l => l.Rel == "self").Count < 1 )
                if (OnValidationWarning("atom:feed elements SHOULD contain one atom:link element with a rel attribute value of \"self\". This is the preferred URI for retrieving Atom Feed Documents representing this Atom feed."))
                    return;

            // atom:feed elements MUST NOT contain more than one atom:link element with a rel attribute value of "alternate" that has the same combination of type and hreflang attribute values.
            if (Links != null)
                if (Links.FindAll(l => l.Rel == "alternate" && Links.Find(l2 => !ReferenceEquals(l2, l) && l2.Rel == "alternate" && l2.Type == l.Type && l2.HrefLang == l.HrefLang) != null).Count > 1)
                    if (OnValidationError("atom:feed elements MUST NOT contain more than one atom:link element with a rel attribute value of \"alternate\" that has the same combination of type and hreflang attribute values."))
                        return;

            // Each entry reports through its own events, so handlers attached only to the feed do
            // not see entry errors.
            if (Entries != null)
                Entries.ForEach(e => { e.Validate(); });
        }

        /// <summary>
        /// Raised when a validation error is found.
        /// </summary>
        public event EventHandler<ValidateEventArgs> ValidationError;

        /// <summary>
        /// Invokes the ValidationError event.
        /// </summary>
        /// <param name="message"></param>
        protected virtual bool OnValidationError(string message)
        {
            ValidateEventArgs args = new ValidateEventArgs();
            args.Message = message;
            if (ValidationError == null)
                return (false);

            ValidationError(this, args);
            return (args.Cancel);
        }

        /// <summary>
        /// Raised when a validation warning is found.
        /// </summary>
        public event EventHandler<ValidateEventArgs> ValidationWarning;

        /// <summary>
        /// Invokes the ValidationWarning event.
        /// </summary>
        /// <param name="message"></param>
        protected virtual bool OnValidationWarning(string message)
        {
            ValidateEventArgs args = new ValidateEventArgs();
            args.Message = message;
            if (ValidationWarning == null)
                return (false);

            ValidationWarning(this, args);
            return (args.Cancel);
        }

        /// <summary>
        /// Creates a new feed and sets its authors, generator, id, link, title and updated values.
        /// </summary>
        /// <param name="author"></param>
        /// <param name="href"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public static Feed Create(Person author, string href, Text title)
        {
            Feed feed = new Feed();
            feed.Authors = new List<Person>();
            feed.Authors.Add(author);
            feed.Generator = new Generator();
            feed.Generator.Text = "Quarizo Apollo";
            // The generator version comes from the running assembly's file version, so a saved
            // feed records which build wrote it.
            feed.Generator.Version = AssemblyUtils.GetAssemblyFileVersion().ToString();
            feed.Id = Id.Create();
            feed.Links = new LinkList();
            feed.Links.Add(new Link()
            {
                Rel="self",
                Href=href
            });
            feed.Title = title;
            feed.Updated = new Date(DateTime.UtcNow);
            return (feed);
        }

        /// <summary>Gets the object's format as displayed to a user.</summary>
        public string DisplayName 
        {
            get { return (TitleText); }
        }

        /// <summary>Gets the .NET type of the object from which the data was loaded.</summary> 
        public Type DisplayType
        {
            get { return (this.GetType()); }
        }

        /// <summary>Gets the format of the data displayed by the host for this object.</summary>                
        public DataFormat DisplayFormat
        {
            get { return (DataFormat.FromType(typeof(Feed))); }
        }

        /// <summary>Invoked when the content of this object changes.</summary>
        public event EventHandler DisplayFormatChanged;

        /// <summary>Gets or sets representation of an HTTP Last-Modified date and time stamp.</summary>
        [XmlIgnore]
        public DateTime? LastModified { get; set; }

        /// <summary>Gets or sets representation of an HTTP ETag directive.</summary>
        [XmlIgnore]
        public string ETag { get; set; }

        /// <summary>Gets or sets a a value indicating whether this data is cached or if it should be refreshed.</summary>
        [XmlIgnore]
        public bool NeverCache
        {
            get { return (neverCache); }
            set { neverCache = value; }
        }
        private bool neverCache = false;

        /// <summary>Invalidates the object so that it is refreshed from its origin.</summary>
        public virtual void Invalidate()
        {
        }

        /// <summary>Gets an object that can be used to uniquely identify the origin of this data.</summary>
        public virtual object GetCacheId()
        {
            // The cache key is the parsed self href; with no usable self link it is null.
            return (this.FullAddress);
        }

        /// <summary>
        /// Gets or sets the feed's self address.
        /// </summary>
        [XmlIgnore]
        public string Address //implements IAddressable
        {
            get { return this.SelfLinkHref; }
            set { this.SelfLinkHref = value; }
        }

        /// <summary>
        /// Gets the full address for the feed.
        /// </summary>
        public Uri FullAddress
        {
            get
            {
                Uri uri = null;
                // A relative href still gives a Uri here, so the cache id can be relative.
                if (Uri.TryCreate(SelfLinkHref, UriKind.RelativeOrAbsolute, out uri))
                    return (uri);
                return (null);
            }
        }
    }
}
