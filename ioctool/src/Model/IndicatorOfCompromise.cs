/*
 * Holds one indicator-of-compromise record as a set of properties that XmlSerializer maps onto an
 * "ioc" root element in the IocNamespace namespace: attributes for the id and last-modified time,
 * and child elements for the text fields, author data, links and indicator definition. Every
 * property setter follows the same sequence: it raises a Changing event, stores the value, then
 * raises a Changed event, so listeners can observe each edit. Equality is decided by Id, the text
 * fields, the authored date and the link collection, while the hash code depends on Id alone.
 */
namespace Quarizo.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Quarizo;

    using IndicatorList = System.Collections.Generic.List<IocIndicator>;

    /// <summary>
    /// Lightweight object model corresponding to IOC
    /// See IndicatorOfCompromise.xsd
    /// </summary>
    [XmlRoot(ElementName = "ioc", Namespace = IocNamespace)]
    public class IndicatorOfCompromise
    {
        public const string IocDefaultPrefix = "mioc";
        public const string IocNamespace = "http://schemas.quarizo.com/2010/ioc";
        /// <summary>
        /// Composite format applied to a Guid. The "D" specifier gives 32 hex digits in hyphenated
        /// groups of 8-4-4-4-12 with no braces.
        /// </summary>
        private const string UidFormat = "{0:D}";
        /// <summary>
        /// T and Z are not .NET custom format specifiers, so they pass through as literal
        /// characters between the date and time parts and at the end.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// The constructor gives every new instance a fresh id. XmlSerializer also calls this
        /// constructor, so during deserialization a random id is assigned first and then replaced
        /// if the XML carries an id attribute.
        /// </summary>
        public IndicatorOfCompromise()
        {
            // Assigns through the property rather than the field, so the virtual OnIdChanging and
            // OnIdChanged run here. A subclass override of them executes before that subclass's
            // own constructor body has run.
            Id = String.Format(UidFormat, Guid.NewGuid());
        }

        private string id;
        [XmlAttribute(AttributeName = "id")]
        public string Id
        {
            get { return this.id; }
            set
            {
                // The Changing handlers run while the getter still returns the old value, and the
                // Changed handlers run after the new one is stored. Both fire on every assignment,
                // even when the value is the same.
                this.OnIdChanging();
                this.id = value;
                this.OnIdChanged();
            }
        }

        /// <summary>
        /// Raised with EventArgs.Empty, so a handler must read Id from the sender to learn the new
        /// value.
        /// </summary>
        public event EventHandler IdChanged;

        /// <summary>
        /// The null check means that with no subscribers the call only returns. Derived classes can
        /// override this method to react without subscribing.
        /// </summary>
        protected virtual void OnIdChanged()
        {
            if (this.IdChanged != null)
                this.IdChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler IdChanging;

        protected virtual void OnIdChanging()
        {
            if (this.IdChanging != null)
                this.IdChanging(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Serialized as an XML attribute, so its value must be a plain DateTime rather than a
        /// nullable one. It plays no part in Equals.
        /// </summary>
        private DateTime lastModified;
        [XmlAttribute(AttributeName = "last-modified")]
        public DateTime LastModified
        {
            get { return this.lastModified; }
            set
            {
                this.OnLastModifiedChanging();
                this.lastModified = value;
                this.OnLastModifiedChanged();
            }
        }

        public event EventHandler LastModifiedChanged;

        protected virtual void OnLastModifiedChanged()
        {
            if (this.LastModifiedChanged != null)
                this.LastModifiedChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler LastModifiedChanging;

        protected virtual void OnLastModifiedChanging()
        {
            if (this.LastModifiedChanging != null)
                this.LastModifiedChanging(this, System.EventArgs.Empty);
        }

        private string shortDescription;
        /// <summary>
        /// The attribute stays attached to the following property despite the blank line between
        /// them, so this text becomes a short_description child element.
        /// </summary>
        [XmlElement(ElementName = "short_description")]

        public string ShortDescription
        {
            get { return this.shortDescription; }
            set
            {
                this.OnShortDescriptionChanging();
                this.shortDescription = value;
                this.OnShortDescriptionChanged();
            }
        }

        public event EventHandler ShortDescriptionChanged;

        protected virtual void OnShortDescriptionChanged()
        {
            if (this.ShortDescriptionChanged != null)
                this.ShortDescriptionChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler ShortDescriptionChanging;

        protected virtual void OnShortDescriptionChanging()
        {
            if (this.ShortDescriptionChanging != null)
                this.ShortDescriptionChanging(this, System.EventArgs.Empty);
        }

        private string description;
        [XmlElement(ElementName = "description")]

        public string Description
        {
            get { return this.description; }
            set
            {
                this.OnDescriptionChanging();
                this.description = value;
                this.OnDescriptionChanged();
            }
        }

        public event EventHandler DescriptionChanged;

        protected virtual void OnDescriptionChanged()
        {
            if (this.DescriptionChanged != null)
                this.DescriptionChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler DescriptionChanging;

        protected virtual void OnDescriptionChanging()
        {
            if (this.DescriptionChanging != null)
                this.DescriptionChanging(this, System.EventArgs.Empty);
        }

        private string keywords;
        [XmlElement(ElementName = "keywords")]

        public string Keywords
        {
            get { return this.keywords; }
            set
            {
                this.OnKeywordsChanging();
                this.keywords = value;
                this.OnKeywordsChanged();
            }
        }

        public event EventHandler KeywordsChanged;

        protected virtual void OnKeywordsChanged()
        {
            if (this.KeywordsChanged != null)
                this.KeywordsChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler KeywordsChanging;

        protected virtual void OnKeywordsChanging()
        {
            if (this.KeywordsChanging != null)
                this.KeywordsChanging(this, System.EventArgs.Empty);
        }

        private string author;
        [XmlElement(ElementName = "authored_by")]

        public string Author
        {
            get { return this.author; }
            set
            {
                this.OnAuthorChanging();
                this.author = value;
                this.OnAuthorChanged();
            }
        }

        public event EventHandler AuthorChanged;

        protected virtual void OnAuthorChanged()
        {
            if (this.AuthorChanged != null)
                this.AuthorChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler AuthorChanging;

        protected virtual void OnAuthorChanging()
        {
            if (this.AuthorChanging != null)
                this.AuthorChanging(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Nullable, so a record can exist without an authored date. Equals compares two nulls as
        /// equal and a null with any date as unequal.
        /// </summary>
        private DateTime? authoredDate;
        [XmlElement(ElementName = "authored_date")]

        public DateTime? AuthoredDate
        {
            get { return this.authoredDate; }
            set
            {
                this.OnAuthoredDateChanging();
                this.authoredDate = value;
                this.OnAuthoredDateChanged();
            }
        }

        public event EventHandler AuthoredDateChanged;

        protected virtual void OnAuthoredDateChanged()
        {
            if (this.AuthoredDateChanged != null)
                this.AuthoredDateChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler AuthoredDateChanging;

        protected virtual void OnAuthoredDateChanging()
        {
            if (this.AuthoredDateChanging != null)
                this.AuthoredDateChanging(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Serialized as a links wrapper element with one link child per item. Replacing the whole
        /// list raises LinksChanging and LinksChanged, while edits made inside the list do not go
        /// through this setter.
        /// </summary>
        private LinkList links;
        [XmlArrayItem(ElementName = "link")]
        [XmlArray(ElementName = "links")]

        public LinkList Links
        {
            get { return this.links; }
            set
            {
                this.OnLinksChanging();
                this.links = value;
                this.OnLinksChanged();
            }
        }

        public event EventHandler LinksChanged;

        protected virtual void OnLinksChanged()
        {
            if (this.LinksChanged != null)
                this.LinksChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler LinksChanging;

        protected virtual void OnLinksChanging()
        {
            if (this.LinksChanging != null)
                this.LinksChanging(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// IndicatorList is the file-level alias for List&lt;IocIndicator&gt;. No initial list is
        /// created, so the field stays null until it is assigned or deserialized.
        /// </summary>
        private IndicatorList definition;

        /// <summary>
        /// Each IocIndicator is written as an Indicator element inside a definition element. This
        /// property is not compared in Equals.
        /// </summary>
        [XmlArray(ElementName = "definition")]
        [XmlArrayItem(ElementName = "Indicator")]
        public IndicatorList Definition
        {
            get { return this.definition; }
            set
            {
                this.OnDefinitionChanging();
                this.definition = value;
                this.OnDefinitionChanged();
            }
        }

        public event EventHandler DefinitionChanged;

        protected virtual void OnDefinitionChanged()
        {
            if (this.DefinitionChanged != null)
                this.DefinitionChanged(this, System.EventArgs.Empty);
        }

        public event EventHandler DefinitionChanging;

        protected virtual void OnDefinitionChanging()
        {
            if (this.DefinitionChanging != null)
                this.DefinitionChanging(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="System.Object"/>.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="System.Object"/>; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(System.Object obj)
        {
            // Using as instead of a cast means an object of another type, or null, yields false
            // instead of throwing. An instance of a subclass still passes this test.
            IndicatorOfCompromise ioc = obj as IndicatorOfCompromise;
            if (ioc == null)
                return false;

            // The string comparisons use ==, which compares by value and ordinally. LastModified
            // and Definition are left out, so two records that differ only in those fields count
            // as equal. Links are compared through CollectionUtils.CollectionsEqual.
            return
                this.Id == ioc.Id
                && this.ShortDescription == ioc.ShortDescription
                && this.Description == ioc.Description
                && this.Keywords == ioc.Keywords
                && this.AuthoredDate == ioc.AuthoredDate
                && this.Author == ioc.Author
                && CollectionUtils.CollectionsEqual(this.Links, ioc.Links);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashing only Id stays consistent with Equals, because equal objects must have equal
            // Ids. A null Id maps to 0. Changing Id after the object is placed in a hash-based
            // collection moves it to a different bucket.
            return this.Id != null ? this.Id.GetHashCode() : 0;
        }
    }
}
