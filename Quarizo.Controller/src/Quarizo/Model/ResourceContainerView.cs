/*
 * Extends a resource container with a query and virtualization metadata and keeps them in step
 * through events. Assigning Query starts an asynchronous update when a controller is attached,
 * then raises VirtualizationInfoChanged again. That handler copies the virtualization field list
 * into the query when the query has no fields. A new cached feed supplies the VirtualizationInfo,
 * and a new display format supplies a MIME type when none is set. GetAddressWithQuery appends the
 * built query string to the address, and SearchResultContainer is a variant that never caches and
 * records the feed's search query.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Linq;

namespace Quarizo.Model
{
    public class ResourceContainerView<T> : ResourceContainer<T>, IResourceContainerView, IQueryByAddress
        where T : Resource, new()
    {
        /// <summary>
        /// The handlers are attached here, before any outside subscriber can exist, so they run
        /// first on each event.
        /// </summary>
        public ResourceContainerView()
        {
            QueryChanged += new EventHandler(ResourceFeed_QueryChanged);
            VirtualizationInfoChanged += new EventHandler(ResourceFeed_VirtualizationInfoChanged);
            DisplayFormatChanged += new EventHandler(ResourceContainerView_DisplayFormatChanged);
            CachedFeedChanged += new EventHandler(ResourceContainerView_CachedFeedChanged);
            ControllerChanged += new EventHandler(ResourceContainerView_ControllerChanged);
        }

        void ResourceContainerView_ControllerChanged(object sender, EventArgs e)
        {
        }

        void ResourceContainerView_CachedFeedChanged(object sender, EventArgs e)
        {
            if (this.CachedFeed == null) return;
            VirtualizationInfo = this.CachedFeed.VirtualizationInfo;
        }

        /// <summary>
        /// A MIME type that is already set is kept. The display format only fills an empty one.
        /// </summary>
        void ResourceContainerView_DisplayFormatChanged(object sender, EventArgs e)
        {
            if (this.DisplayFormat == null) return;
            if (this.MimeType == null)
                this.MimeType = this.DisplayFormat.MimeType;
        }

        protected virtual MirUriQueryBuilder GetDefaultQuery()
        {
            return null;
        }

        /// <summary>
        /// Fields already set on the query take priority, and the virtualization field list is only
        /// a fallback.
        /// </summary>
        void ResourceFeed_VirtualizationInfoChanged(object sender, EventArgs e)
        {
            if (this.Query == null) return;
            if (this.VirtualizationInfo == null) return;
            if (this.Query.Fields == null)
                this.Query.Fields = this.VirtualizationInfo.Fields;
        }

        protected virtual void PrepareDefaultQuery(MirUriQueryBuilder fqb)
        {
        }

        #region XmlSerialization
        private VirtualizationInfo virtualizationInfo;
        [XmlElement("virt", Namespace = "urn:quarizo-intelligent-response")]
        [Browsable(false)]
        public VirtualizationInfo VirtualizationInfo
        {
            get { return this.virtualizationInfo; }
            set
            {
                this.virtualizationInfo = value;
                this.OnVirtualizationInfoChanged();
            }
        }

        public event EventHandler VirtualizationInfoChanged;
        // Raise the event to tell everyone the model has changed;
        protected virtual void OnVirtualizationInfoChanged()
        {
            EventHandler ev = VirtualizationInfoChanged;
            if (ev != null) ev(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only children named fields in the quarizo namespace are read. Every nested field
        /// element gives one Field, and a missing name or type attribute becomes an empty string.
        /// </summary>
        public static FieldList FromXmlElements(IEnumerable<XmlElement> elements)
        {
            // GetElementsByTagName searches all descendants, so field elements nested at any depth
            // under a fields element are collected. Input with no matching elements gives an empty
            // list.
            FieldList list = new FieldList();
            foreach (XmlElement child in elements)
            {
                if (child.NamespaceURI != "urn:quarizo-intelligent-response")
                    continue;
                if (child.LocalName != "fields")
                    continue;
                foreach (XmlElement f in child.GetElementsByTagName("field", "urn:quarizo-intelligent-response"))
                {
                    Field field = new Field();
                    field.Name = f.GetAttribute("name");
                    field.XsType = f.GetAttribute("type");
                    list.Add(field);
                }
            }
            return list;
        }
        #endregion


        /// <summary>
        /// Raising VirtualizationInfoChanged here lets a newly assigned query pick up field names
        /// from the VirtualizationInfo already held.
        /// </summary>
        void ResourceFeed_QueryChanged(object sender, EventArgs e)
        {
            if (this.Controller != null)
                this.UpdateAsync();
            this.OnVirtualizationInfoChanged();
        }

        #region query
        protected MirUriQueryBuilder query;
        [Browsable(false)]
        [XmlIgnore]
        public virtual MirUriQueryBuilder Query
        {
            get { return this.query; }
            set
            {
                this.query = value;
                this.OnQueryChanged();
            }
        }

        public event EventHandler QueryChanged;
        // Raise the event to tell everyone the model has changed;
        protected virtual void OnQueryChanged()
        {
            EventHandler ev = QueryChanged;
            if (ev != null) ev(this, EventArgs.Empty);
        }

        /// <summary>
        /// True whenever a '?' appears anywhere in Address, for example "feed?x=1". False for a
        /// null address.
        /// </summary>
        public bool HasQuery
        {
            get
            {
                if (this.Address == null) return false;
                return this.Address.Contains("?");
            }
        }

        public virtual string GetAddressNoQuery()
        {
            return this.Address;
        }

        /// <summary>
        /// With Address "items" and BuildQuery returning "a=1", the result is "items?a=1".
        /// "items?b=2" is returned untouched, and an empty or absent query leaves the address as it
        /// is. A '?' at index 0 does not count as an existing query, so one is still appended.
        /// </summary>
        public virtual string GetAddressWithQuery()
        {
            if (this.Address == null) return null;
            string href = this.Address;
            int index = href.IndexOf('?');
            if (index > 0) return href;
            string qs = string.Empty;
            if (this.Query != null)
                qs = this.Query.BuildQuery();
            if (string.IsNullOrEmpty(qs))
                return href;
            string newHref = string.Format("{0}?{1}", href, qs);
            return newHref;
        }
        #endregion
    }

    [Serializable]
    [XmlRootAttribute("results")]
    public class SearchResultContainer : ResourceContainerView<NamedResource>
    {
        private string searchQuery;
        public string SearchQuery { get { return this.searchQuery; } set { this.searchQuery = value; } }

        public override bool NeverCache
        {
            get { return true; }
        }

        /// <summary>
        /// The caller's readThrough argument is replaced by NeverCache, which is always true for
        /// this type.
        /// </summary>
        public override void UpdateAsync(bool readThrough)
        {
            base.UpdateAsync(this.NeverCache);
        }


        /// <summary>
        /// SearchQuery is copied from the Atom feed before the base update runs.
        /// </summary>
        public override void UpdateFrom(object result)
        {
            Quarizo.Web.Atom.Feed feed = result as Quarizo.Web.Atom.Feed;
            this.SearchQuery = feed.SearchQuery;
            base.UpdateFrom(result);
        }

    }
}
