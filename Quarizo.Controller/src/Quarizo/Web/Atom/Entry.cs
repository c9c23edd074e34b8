using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Quarizo.Model;

namespace Quarizo.Web.Atom
{
   /// <summary>
    /// Represents the Atom Syndication Format's "entry" element.
    ///</summary>
	[XmlRootAttribute("entry", Namespace="http://www.w3.org/2005/Atom")]
	[Display("entry")]
	[XsdDataFormat("http://www.w3.org/2005/Atom", "entry", ContainerName = "entry", MimeType = "application/atom+xml?type=entry")]
	public class Entry : Construct, IValidatable, IAddressable, System.ComponentModel.INotifyPropertyChanged
	{
        /// <summary>
        /// Sets the entry's parent element to the specified entry.
        /// </summary>
        /// <param name="newParent"></param>
        public void SetParent(Entry newParent)
        {
            // A null newParent throws here; an empty self link is only refused when a
            // ValidationError handler sets Cancel, otherwise the parent link is added with an
            // empty href.
            if (string.IsNullOrEmpty(newParent.SelfLinkHref))
                if (OnValidationError("Attempt to set a parent with an empty 'self' link."))
                    return;
            
            // Remove all previous parent links.
            Links.RemoveAll(l => l.Rel == "parent");

            // Add a new parent link.
            Links.Add(new Link("parent", newParent.SelfLinkHref, newParent.TitleText, "application/atom+xml"));
        }

        /// <summary>
        /// Adds a child element to the entry.
        /// </summary>
        /// <param name="entry"></param>
        public void AddChild(Entry entry)
        {
            // The child link is added before SetParent runs, so if SetParent stops early the child
            // link stays while the child gets no parent link.
            Links.Add(new Link("child", entry.SelfLinkHref, entry.TitleText, DataFormat.GetMimeType(typeof(Entry))));
            // This gives the child a parent link that points back at this entry's self href, so
            // both ends of the relation are kept in step.
            entry.SetParent(this);
        }

        /// <summary>
        /// Gets or sets the entry's self href address.
        /// </summary>
        [XmlIgnore]
        public string SelfLinkHref
        {
            get 
            {
                // Links can be null after deserializing an entry with no link elements, so the
                // getter returns null instead of throwing.
                if (Links == null)
                    return (null);

                var selfLink = Links.GetSelfLink();
                if (selfLink == null)
                    return (null);
                return (selfLink.Href); 
            }
            set 
            {
                // Setting an address on an entry with no links creates the list first, so the
                // setter never fails on a fresh entry.
                if ( Links == null )
                    Links = new LinkList ();

                Links.SetSelfLinkHref(value);
                // Only SelfLinkHref is raised; a listener bound to Links gets no notice, because
                // the list is changed in place.
                this.OnPropertyChanged("SelfLinkHref");
            }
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
        /// Gets or sets the Atom feed containing this entry.
        /// </summary>
        [XmlIgnore]
        public Feed Feed
        {
            get { return feed; }
            set { feed = value; OnPropertyChanged("Feed"); }
        }
        private Feed feed;

        /// <summary>
        /// Gets or sets the collection of authors.
        /// </summary>
        [XmlElement("author")]        
        public AuthorList Authors
        {
            get { return authors; }
            set { authors = value; OnPropertyChanged("Authors"); }
        }
        private AuthorList authors;

        /// <summary>
        /// Gets or sets the collection of categories assigned to this entry.
        /// </summary>
        [XmlElement("category")]
        public List<Category> Categories
        {
            get { return categories; }
            set { categories = value; OnPropertyChanged("Categories"); }
        }
        private List<Category> categories;

        /// <summary>
        /// Gets or sets the element's primary content data.
        /// </summary>
        [XmlElement("content")]
        public Content Content
        {
            get { return content; }
            set { content = value; OnPropertyChanged("Content"); }
        }
        private Content content;

        /// <summary>
        /// Gets or sets the element's content as an HTML formatted string.
        /// </summary>
        [XmlIgnore]
        public string ContentHtml
        {
            // These helpers replace the whole Content object, so an existing Src or Type on the
            // old content is dropped when the setter runs.
            get { return Text.AsHtml(this.Content); }
            set { this.Content = new Content(value, true); }
        }

        /// <summary>
        /// Gets or sets the element's content as an XML encoded string.
        /// </summary>
        [XmlIgnore]
        public string ContentText
        {
            get { return Text.AsText(this.Content); }
            set { this.Content = new Content(value, false); }
        }

        /// <summary>
        /// Gets or sets a collection of contributors.
        /// </summary>
        [XmlElement("contributor")]
        public List<Person> Contributors
        {
            get { return contributors; }
            set { contributors = value; OnPropertyChanged("Contributors"); }
        }
        private List<Person> contributors;

        /// <summary>
        /// Gets or sets the element's globally unique URI identifier.
        /// </summary>
        [XmlElement("id")]
        public Id Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }
        private Id id;

        /// <summary>
        /// Gets or sets a collection of links.
        /// </summary>
        [XmlElement("link")]
        public LinkList Links
        {
            get { return links; }
            set { links = value; OnPropertyChanged("Links"); }
        }
        private LinkList links;

        /// <summary>
        /// Gets or sets the element's date of first publication.
        /// </summary>
        [XmlElement("published")]
        public Date Published
        {
            get { return published; }
            set { published = value; OnPropertyChanged("Published"); }
        }
        private Date published;

        /// <summary>
        /// Gets or sets the element's rights or copyright statement.
        /// </summary>
        [XmlElement("rights")]
        public Text Rights
        {
            get { return rights; }
            set { rights = value; OnPropertyChanged("Rights"); }
        }
        private Text rights;        

        /// <summary>
        /// Gets or sets the element's source information (for aggregated feeds).
        /// </summary>
        [XmlElement("source")]
        public FeedInfo Source
        {
            get { return source; }
            set { source = value; OnPropertyChanged("Source"); }
        }
        private FeedInfo source;

        /// <summary>
        /// Gets or sets the element's short textual summary.
        /// </summary>
        [XmlElement("summary")]
        public Text Summary
		{
            get { return summary; }
            set { summary = value; OnPropertyChanged("Summary"); }
		}
        private Text summary;

        /// <summary>
        /// Gets or sets the element's summary as an XML encoded string.
        /// </summary>
        [XmlIgnore]
        public string SummaryText
        {
            get { return Text.AsText(this.Summary); }
            set { this.Summary = new Text(value); }
        }

        /// <summary>
        /// Gets or sets the element's summary as an HTML string.
        /// </summary>
        [XmlIgnore]
        public string SummaryHtml
        {
            get { return Text.AsHtml(this.Summary); }
            set { this.Summary = new Text(value, true); }
        }

        /// <summary>
        /// Gets or sets the element's title text.
        /// </summary>
        [XmlElement("title")]
        public Text Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }            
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
            set { this.Title = new Text(value,true); }
        }

        /// <summary>
        /// Gets or sets the element's last update date and time.
        /// </summary>
        [XmlElement("updated")]
        public Date Updated 
        {
            get { return updated; }
            set { updated = value; OnPropertyChanged("Updated"); }
        }
        private Date updated;

        /// <summary>
        /// Returns a human readable string for this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // This uses the fields directly, so null title, authors or updated simply print as
            // empty text.
            return (string.Format("{0} \"{1}\" {2}@{3}", this.GetType().Name, this.title, this.authors, this.updated));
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
            // With no handler attached the result is false, which means "do not cancel", so
            // Validate goes on to the next check.
            if (ValidationError == null)
                return (false);

            ValidationError(this, args);
            // Cancel set by a handler is what stops Validate at the first error; without it every
            // failing rule is reported.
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
            // Like errors, a warning only stops validation when a handler asks for it.
            return (args.Cancel);
        }

        /// <summary>
        /// Performs basic validation checks on this element.
        /// </summary>
        public void Validate()
        {
            //  atom:entry elements MUST contain one or more atom:author elements, unless the atom:entry contains
            // an atom:source element that contains an atom:author element or, in an Atom Feed Document,
            // the atom:feed element contains an atom:author element itself.
            if (Authors == null || Authors.Count < 1)
                if (Source == null)
                    if (Feed == null || Feed.Authors == null || Feed.Authors.Count < 1)
                        if (OnValidationError("atom:entry elements MUST contain one or more atom:author elements, unless the atom:entry contains an atom:source element that contains an atom:author element or, in an Atom Feed Document, the atom:feed element contains an atom:author element itself."))
                            return;

            // atom:entry elements MUST contain exactly one atom:id element.
            if (this.Id == null || Id.Value == null)
                if (OnValidationError("atom:entry elements MUST contain exactly one atom:id element."))
                    return;

            // atom:entry elements that MUST contain a alternate link with rel and href.
            if (this.Content == null)
                if (this.Links == null || this.Links.Count < 1 || this.Links.Find(l => l.Rel == "alternate") == null)
                    if (OnValidationError("atom:entry elements that contain no child atom:content element MUST contain at least one atom:link element with a rel attribute value of \"alternate\"."))
                        return;

            // atom:entry elements MUST NOT contain more than one atom:link element with a rel attribute value of "alternate" that has the same combination of type and hreflang attribute values.
            if (this.Links != null)
                if (this.Links.FindAll(l => l.Rel == "alternate" && Links.Find(l2 => !object.ReferenceEquals(l2, l) && l2.Rel == "alternate" && l2.Type == l.Type && l2.HrefLang == l.HrefLang) != null).Count > 1)
                    if (OnValidationError("atom:entry elements MUST NOT contain more than one atom:link element with a rel attribute value of \"alternate\" that has the same combination of type and hreflang attribute values."))
                        return;

            // atom:entry elements MUST contain an atom:summary element in either of the following cases:
            // * the atom:entry contains an atom:content that has a "src" attribute (and is thus empty).
            // * the atom:entry contains content that is encoded in Base64; i.e., the "type" attribute of atom:content is a MIME media type [MIMEREG], 
            //   but is not an XML media type [RFC3023], does not begin with "text/", and does not end with "/xml" or "+xml".
            if (this.Content != null)
                if (this.Content.Src != null)
                {
                    // The && binds tighter than ||, so this reads as: no summary, or no type, or a
                    // type that is neither text nor XML.
                    if (Summary == null || Content.Type == null || !TextType.IsTextSubType(Content.Type) && !TextType.IsXmlType(Content.Type))
                        if (OnValidationError("atom:entry elements MUST contain an atom:summary element in either of the following cases:\r\n" +
                                                   "- the atom:entry contains an atom:content that has a \"src\" attribute (and is thus empty).\r\n" +
                                                   "- the atom:entry contains content that is encoded in Base64; i.e., the \"type\" attribute of atom:content is a MIME media type [MIMEREG], but is not an XML media type [RFC3023], does not begin with \"text/\", and does not end with \"/xml\" or \"+xml\"."))
                            return;
                }

            // Content checks run last and only when no earlier rule was cancelled by a handler.
            if (this.Content != null)
                this.Content.Validate();
        }

        /// <summary>
        /// Creates a new entry object, sets its id and content, and returns the new instance.
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static Entry Create(Person author, string text, bool isHtml)
        {
            return (Create(author, new Content(text, isHtml)));
        }

        /// <summary>
        /// Creates a new entry object, sets its id and content, and returns the new instance.
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static Entry Create(Person author, Content content)
        {
            // Each call makes a fresh id, so two entries made from the same content never share an
            // id.
            return (Create(author, content, Id.Create()));
        }

        /// <summary>
        /// Creates a new entry object, sets its id and content, and returns the new instance.
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static Entry Create(Person author, Content content, Id id)
        {
            Entry e = new Entry();
            e.Authors = new AuthorList();
            // A null author is still added, so the list gets one null item and Count is 1;
            // Validate then sees an author.
            e.Authors.Add(author);
            e.Id = id;
            e.Content = content;
            return (e);
        }

        /// <summary>
        /// Returns a boolean value indicating if obj is the same object as this.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            Entry that = obj as Entry;
            if (that == null)
                return false;

            // Fields are compared with ==, so the result depends on whether Id, Text and Date
            // overload that operator; if they do not, only the same instances match.
            return (this.id == that.id && this.title == that.title && this.summary == that.summary && this.updated == that.updated);
        }

        /// <summary>
        /// Returns the current Hash Code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Only the id feeds the hash, so entries with equal ids land in the same bucket
            // whatever their other fields.
            if (id == null)
                return 0;
            return id.GetHashCode();
        }

        /// <summary>
        /// Gets or sets the entry's self address. Can be relative.
        /// </summary>
        [XmlIgnore]
        public string Address //implements IAddressable
        {
            get { return this.SelfLinkHref; }
            set { this.SelfLinkHref = value; }
        }


        /// <summary>
        /// Gets the full address for the entry.
        /// </summary>
        public Uri FullAddress //implements IAddressable
        {
            get
            {
                Uri uri = null;
                // TryCreate fails on a null href, so an entry with no self link gives null here.
                if (Uri.TryCreate(SelfLinkHref, UriKind.RelativeOrAbsolute, out uri))
                    return (uri);
                return (null);
            }
        }

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The handler is read twice, so a listener removed on another thread between the check
            // and the call can cause a null reference.
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A list of Atom entries belonging to a feed.
    /// </summary>
    public class EntryList : List<Entry>
    {
        /// <summary>
        /// Gets or sets items by id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public new Entry this[Id id]
        {
            get
            {
                // Lookup is by Id through IndexOf, not by position; both getter and setter throw
                // when no entry matches.
                int index = IndexOf(id);
                if (index < 0 )
                    throw new IndexOutOfRangeException(string.Format("No item matches {0}",id));
                return (base[index]);
            }
            set
            {
                int index = IndexOf(id);
                if (index < 0)
                    throw new IndexOutOfRangeException(string.Format("No item matches {0}", id));
                base[index] = value;
            }
        }

        /// <summary>
        /// Gets or sets the collection's parent feed.
        /// </summary>
        [XmlIgnore]
        public Feed Feed
        {
            get { return feed; }
            set { feed = value; }
        }
        private Feed feed;

        /// <summary>
        /// Adds a new item to the list.
        /// </summary>
        /// <param name="value"></param>
        public new void Add(Entry value)
        {
            // Null entries can still be added; only non-null ones are tied to this list's feed.
            if (value != null)
                value.Feed = this.Feed;
            base.Add(value);
        }

        /// <summary>
        /// Returns an index of the item that matches the specified id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int IndexOf(Id id)
        {
            int idx = FindIndex(delegate(Entry e) 
            {
                // An entry whose Id is null makes this throw, so every entry in the list must have
                // an id before a lookup by id.
                return (e.Id.Equals(id));
            });
            return (idx);
        }

        /// <summary>
        /// Removes the item matching the specified id.
        /// </summary>
        /// <param name="id"></param>
        public void Remove(Id id)
        {
            // Unlike List.Remove, a missing id throws instead of returning false.
            int index = IndexOf(id);
            if (index < 0)
                throw new IndexOutOfRangeException(string.Format("No item matches {0}",id));
            RemoveAt(index);
        }
    }
}
