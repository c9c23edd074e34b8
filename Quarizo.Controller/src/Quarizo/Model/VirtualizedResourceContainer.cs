using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    /// <summary>
    /// Generic container that exposes a server-side list through a VirtualizedResourceReader and a
    /// binding list view. Setting Controller or Address builds a new reader, and a new reader
    /// builds a new List, so these three are always kept in step by the event handlers wired in the
    /// constructor.
    /// </summary>
    public class VirtualizedResourceContainer<T> : ResourceContainer, IResourceContainerView, IQueryByAddress
        where T : Resource, new()
    {
        private VirtualizedResourceReader reader;
        private VirtualizedResourceBindingListView list;

        /// <summary>
        /// Initializes a new instance of the <see cref="Quarizo.Model.VirtualizedResourceContainer"/> class.
        /// </summary>
        public VirtualizedResourceContainer()
            : base()
        {
            // Handlers are attached to the container's own events, so any assignment to
            // Controller, Address, Reader or Query runs the matching handler synchronously, before
            // the setter returns.
            this.ControllerChanging += new EventHandler(this.VirtualizedResourceContainer_ControllerChanging);
            this.ControllerChanged += new EventHandler(this.VirtualizedResourceContainer_ControllerChanged);
            this.AddressChanged += new EventHandler(this.VirtualizedResourceContainer_AddressChanged);
            this.ReaderChanged += new EventHandler(this.VirtualizedResourceContainer_ReaderChanged);
            this.ListChanged += new EventHandler(this.VirtualizedResourceContainer_ListChanged);
            this.QueryChanged += new EventHandler(this.VirtualizedResourceContainer_QueryChanged);
            this.UpdateCompleted += new EventHandler(this.VirtualizedResourceContainer_UpdateCompleted);

            // While Cloning is true, Controller and Address changes do not create a reader;
            // UpdateFrom sets it and builds the reader itself once the base copy is done.
            this.Cloning = false;
        }

        /// <summary>
        /// Returns the first <see cref="Quarizo.IDisplayable"/> item in the container.
        /// </summary>
        /// <returns>A <see cref="Quarizo.IDisplayable"/> item.</returns>
        public IDisplayable GetFirstDisplayableItem()
        {
            if (this.List == null)
                return null;

            // Both checks are needed: a null List returns null before HasItems runs, and an empty
            // list skips the loop.
            if (!HasItems())
                return null;
            
            // Items that are not IDisplayable are skipped, so the result is the first displayable
            // item, which need not be the item at index 0.
            foreach (var item in this.List)
            {
                if (item is IDisplayable)
                    return item as IDisplayable;
            }

            return null;
        }

        /// <summary>
        /// Returns the display name of the first item in the container.
        /// </summary>
        /// <returns>The name of the first <see cref="Quarizo.IDisplayable"/> item.</returns>
        public string GetFirstDisplayableItemName()
        {
            var item = this.GetFirstDisplayableItem();
            if (item == null)
                return string.Empty;

            return item.DisplayName;
        }

        /// <summary>
        /// Forces the container to update synchronously and ensures that the source state of all its resources
        /// are up-to-date with the service when the method returns.
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// The base update runs first and the cache is dropped only after, so the next item read
        /// goes back to the service.
        /// </summary>
        public override void Update(bool force)
        {
            base.Update(force);

            // Invalidate the cache. This will cause the cache to be reread upon next attempt to retrieve an item.
            if (force)
            {
                // Throws if no reader has been created yet, for example while Controller or
                // Address is still unset.
                this.Reader.Invalidate();
            }
        }

        /// <summary>
        /// Updates the container asynchronously. This should be used for UI threads.
        /// </summary>
        public override void UpdateAsync(bool readThrough)
        {
            // Completion is raised straight away with empty args; no work is awaited here, and the
            // only reload is the lazy one caused by invalidating the cache.
            var args = new UpdateAsyncEventArgs();
            if (readThrough)
            {
                // Invalidate the cache. This will cause the cache to be reread upon next attempt to retrieve an item.
                this.Reader.Invalidate();
            }
            this.OnUpdateCompleted(args);
        }

        private void VirtualizedResourceContainer_UpdateCompleted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies filter, paging and order from the query to the current reader. A new reader picks
        /// these up in ReaderChanged instead, and there only for values it does not already have.
        /// </summary>
        private void VirtualizedResourceContainer_QueryChanged(object sender, EventArgs e)
        {
            if (this.Reader == null)
                return;

            if (this.Query == null)
                return;

            this.Reader.IncludeFilter = this.Query.IncludeFilter;
            this.Reader.Paging = this.Query.Paging;
            this.Reader.Order = this.Query.Order;
        }

        public bool Cloning { get; set; }

        /// <summary>
        /// Each Address change replaces the reader, and with it the List, unless a clone is in
        /// progress.
        /// </summary>
        private void VirtualizedResourceContainer_AddressChanged(object sender, EventArgs e)
        {
            if (!this.Cloning)
                this.CreateReader();
        }

        private void VirtualizedResourceContainer_ListChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the ReaderChanged event.
        /// </summary>
        private void VirtualizedResourceContainer_ReaderChanged(object sender, EventArgs e)
        {
            // Clearing the reader also clears the List and the cached resource type, so GetCount
            // returns 0 and ResourceType returns null.
            if (Reader == null)
            {
                this.List = null;
                this.resourceType = null;
            }
            else
            {
                // Query values are used only where the reader has none of its own, so a reader
                // passed in already set up keeps its settings.
                if (this.Query != null)
                {
                    // Set defaults from the query string.
                    if (Reader.IncludeFilter == null)
                        Reader.IncludeFilter = this.Query.IncludeFilter;
                    if (Reader.Paging == null)
                        Reader.Paging = this.Query.Paging;
                    if (Reader.Order == null)
                        Reader.Order = this.Query.Order;
                }

                // The handlers are only added, never removed. A reader taken over from another
                // container through UpdateFrom therefore raises events into both containers.
                Reader.CachedVirtualizationInfoChanged += new EventHandler(Reader_CachedVirtualizationInfoChanged);
                Reader.Invalidating += new EventHandler(Reader_Invalidating);
                Reader.Invalidated += new EventHandler(Reader_Invalidated);

                // A reader marked open during cloning is not opened again here; see CreateReader.
                if (!Reader.IsOpen)
                {
                    Reader.Open();
                }

                // Each new reader gets a new list view, and the List setter raises ListChanging
                // and ListChanged.
                var list = new VirtualizedResourceBindingListView();
                list.Reader = Reader;
                this.List = list;
            }
        }

        void Reader_Invalidated(object sender, EventArgs e)
        {
            this.invalidating = false;
        }

        /// <summary>
        /// True between the reader's Invalidating and Invalidated events. Change notifications that
        /// arrive in that window are ignored, because the reload already in progress will pick them
        /// up.
        /// </summary>
        bool invalidating = false;
        void Reader_Invalidating(object sender, EventArgs e)
        {
            this.invalidating = true;
        }

        void Reader_CachedVirtualizationInfoChanged(object sender, EventArgs e)
        {
            if (Reader == null)
            {
                this.VirtualizationInfo = null;
            }
            else
                this.VirtualizationInfo = Reader.CachedVirtualizationInfo;
        }
               
        /// <summary>
        /// Does nothing until both Controller and an Address are set, so a container keeps a null
        /// Reader and List until then.
        /// </summary>
        protected virtual void CreateReader()
        {
            if (this.Controller == null || string.IsNullOrEmpty(Address))
                return;

            var reader = new VirtualizedResourceReader();
            reader.Controller = Controller;
            reader.Address = Address;

            // Updatechanged wont happen IMMEDIATELY after you create a new list with a clone. probably because the lists are IDENTICLE
            // and therefore won't produce notifications. This is pretty annoying.
            if (Cloning)
                reader.IsOpen = true;
            
            Reader = reader;
        }

        private void VirtualizedResourceContainer_ControllerChanging(object sender, EventArgs e)
        {
            if (this.Controller != null)
                this.Controller.ResourceChanged -= new EventHandler<CollaborationEventArgs>(this.Controller_ResourceChanged);
        }

        private void VirtualizedResourceContainer_ControllerChanged(object sender, EventArgs e)
        {
            if (this.Controller != null)
                this.Controller.ResourceChanged += new EventHandler<CollaborationEventArgs>(this.Controller_ResourceChanged);
            if (!this.Cloning)
                this.CreateReader();
        }

        /// <summary>
        /// Only New, Deleted, Removed and AddedChild notifications under this container's
        /// query-free address cause a reload. Any other notification type is ignored.
        /// </summary>
        private void Controller_ResourceChanged(object sender, CollaborationEventArgs e)
        {            
            if (this.invalidating)
            {
                Debug.WriteLine(string.Format("Ignoring (invalidating): [{2}] {0} {1}", e.Notification, e.Href, e.UserName));
                return;
            }

            var address = this.GetAddressNoQuery();
            switch (e.Notification)
            {
                case Notification.New:
                case Notification.Deleted:
                case Notification.Removed:
                case Notification.AddedChild:
                    // Matching is by string prefix, so with an address of /a/b, changes to /a/b/x
                    // and also to /a/bc cause an invalidate.
                    if (e.Href.StartsWith(address))
                    {
                        Debug.WriteLine(string.Format("Invalidating: [{2}] {0} {1}", e.Notification, e.Href, e.UserName));
                        this.Reader.Invalidate();
                    }
                    break;
            }            
        }
        
        /// <summary>
        /// Gets or sets the underlying reader for this container.
        /// </summary>
        [XmlIgnoreAttribute()]
        public VirtualizedResourceReader Reader
        {
            get { return this.reader; }
            // Changing and Changed are raised even when the same reader is assigned again, so
            // ReaderChanged then builds a fresh List and adds the reader handlers a second time.
            set
            {
                this.OnReaderChanging();
                this.reader = value;
                this.OnReaderChanged();
            }
        }

        /// <summary>
        /// Occurs when the value of the underlying <see cref="Quarizo.VirtualizedResourceReader"/> has changed.
        /// </summary>
        public event EventHandler ReaderChanged;

        /// <summary>
        /// Raises the <see cref="Quarizo.Resource.ReaderChanged"/> event.
        /// </summary>
        protected virtual void OnReaderChanged()
        {
            if (this.ReaderChanged == null)
                return;

            this.ReaderChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the value of the underlying <see cref="Quarizo.VirtualizedResourceReader"/> is about to change.
        /// </summary>
        public event EventHandler ReaderChanging;

        /// <summary>
        /// Raises the <see cref="Quarizo.Resource.ReaderChanging"/> event.
        /// </summary>
        protected virtual void OnReaderChanging()
        {
            if (this.ReaderChanging == null)
                return;

            this.ReaderChanging(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets or sets the default list for this container.
        /// </summary>
        [XmlIgnoreAttribute()]
        public VirtualizedResourceBindingListView List
        {
            get { return this.list; }
            set
            {
                this.OnListChanging();
                this.list = value;
                this.OnListChanged();
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Quarizo.Resource.List"/> has changed.
        /// </summary>
        public event EventHandler ListChanged;

        /// <summary>
        /// Raises the <see cref="Quarizo.Resource.ListChanged"/> event.
        /// </summary>
        protected virtual void OnListChanged()
        {
            if (this.ListChanged == null)
                return;

            this.ListChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Quarizo.Resource.List"/> is about to be changed.
        /// </summary>
        public event EventHandler ListChanging;

        /// <summary>
        /// Raises the <see cref="Quarizo.Resource.ListChanging"/> event.
        /// </summary>
        protected virtual void OnListChanging()
        {
            if (this.ListChanging == null)
                return;

            this.ListChanging(this, EventArgs.Empty);
        }

        #region IListSource Members

        /// <summary>
        /// Gets the default list for this container.
        /// </summary>
        /// <returns>The list for this container.</returns>
        public override System.Collections.IList GetList()
        {
            return this.List;
        }

        #endregion

        #region IResource Members

        private Type resourceType;

        /// <summary>
        /// Returns the type of resources that this container holds. If there are multiple types returns NamedResource.
        /// </summary>
        /// <returns>The type of resource;</returns>
        [XmlIgnoreAttribute()]
        public override Type ResourceType
        {
            // The result is worked out from the reader's entry types on every get. Zero types
            // gives T, one gives that type, and several give NamedResource.
            get
            {
                if (this.Reader == null)
                    return null;

                if (this.Reader.EntryTypes == null || this.Reader.EntryTypes.Count == 0)
                {
                    this.resourceType = typeof(T);
                }
                else if (this.Reader.EntryTypes.Count == 1)
                {
                    this.resourceType = this.Reader.EntryTypes[0];
                }
                else if (this.Reader.EntryTypes.Count > 1)
                {
                    this.resourceType = typeof(NamedResource);
                }

                return this.resourceType;
            }
        }

        /// <summary>
        /// Gets the number of items in the container.
        /// </summary>
        /// <returns>The number</returns>
        public override int GetCount()
        {
            if (this.List == null) 
                return 0;

            return this.List.Count;
        }

        /// <summary>
        /// Not supported; this method does nothing.
        /// </summary>
        /// <param name="item">The resource to remove.</param>
        public override void Remove(object item)
        {
        }

        #endregion

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Quarizo.Model.VirtualizedResourceContainer<T>"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Quarizo.Model.VirtualizedResourceContainer<T>"/>.</returns>
        public override string ToString()
        {
            Type type = typeof(T);
            return string.Format("{0} {1}", type.Name, this.Reader);
        }

        /// <summary>
        /// Performs a deep update of the specified result.
        /// </summary>
        /// <param name="result">The result to update from.</param>
        public void UpdateFrom(object result, bool clone)
        {
            VirtualizedResourceContainer<T> other = result as VirtualizedResourceContainer<T>;
            // Must be set before base.UpdateFrom copies Controller and Address, or those changes
            // would each create a reader.
            if (clone)
                this.Cloning = true;
            
            base.UpdateFrom(result);

            if (other != null)
            {
                if (clone)
                {
                    this.CreateReader();
                }
                else
                {
                    this.Reader = other.Reader;
                }
                // The Query is assigned after the reader exists, so QueryChanged pushes its
                // filter, paging and order onto the new reader.
                this.Query = other.Query;
                if(clone)
                    this.Reader.CachedVirtualizationInfo = other.VirtualizationInfo;
                this.VirtualizationInfo = other.VirtualizationInfo;
            }

            // Reset even when the source is not a VirtualizedResourceContainer<T>, in which case
            // no reader is created by this call.
            this.Cloning = false;
        }

        private MirUriQueryBuilder query;

        public MirUriQueryBuilder Query
        {
            get { return this.query; }
            set
            {
                this.OnQueryChanging();
                this.query = value;
                this.OnQueryChanged();
            }
        }

        public event EventHandler QueryChanged;
        protected virtual void OnQueryChanged()
        {
            if (this.QueryChanged == null)
                return;

            this.QueryChanged(this, EventArgs.Empty);
        }

        public event EventHandler QueryChanging;
        protected virtual void OnQueryChanging()
        {
            if (this.QueryChanging == null)
                return;

            this.QueryChanging(this, EventArgs.Empty);
        }

        private VirtualizationInfo virtualizationInfo;

        public VirtualizationInfo VirtualizationInfo
        {
            get { return this.virtualizationInfo; }
            set
            {
                this.OnVirtualizationInfoChanging();
                this.virtualizationInfo = value;
                this.OnVirtualizationInfoChanged();
            }
        }

        public event EventHandler VirtualizationInfoChanged;
        protected virtual void OnVirtualizationInfoChanged()
        {
            if (this.VirtualizationInfoChanged == null)
                return;

            this.VirtualizationInfoChanged(this, EventArgs.Empty);
        }

        public event EventHandler VirtualizationInfoChanging;
        protected virtual void OnVirtualizationInfoChanging()
        {

            if (this.VirtualizationInfoChanging == null)
                return;

            this.VirtualizationInfoChanging(this, EventArgs.Empty);
        }

        #region IQueryByAddress Members

        public bool HasQuery
        {
            get { 
                if (this.Reader == null)    
                    return false;
                return this.Reader.HasQuery;
            }
        }

        public string GetAddressWithQuery()
        {
            if (this.Reader == null)
                return null;
            return this.Reader.GetAddressWithQuery();
        }

        public string GetAddressNoQuery()
        {
            if (this.Reader == null)
                return null;
            return this.Reader.GetAddressNoQuery();
        }

        #endregion

        /// <summary>
        /// Posts a resource to the container's address and invalidates the cache.
        /// </summary>
        /// <param name="value">The resource to add.</param>
        public void Add(NamedResource value)
        {
            if (this.Controller == null)
                throw new ArgumentNullException("RestController");

            this.Controller.Post(this.Address, value);
            this.Reader.Invalidate();
        }

        /// <summary>
        /// Finds all items of the list whose name matches the given value exactly.
        /// </summary>
        /// <param name="dn">The name to look for.</param>
        /// <returns>The matching items.</returns>
        public IEnumerable<NamedResource> FindByDistinguishedName(string dn)
        {
            if (this.List == null)
                yield break;

            foreach (var item in this.List)
            {
                NamedResource nr = item as NamedResource;
                if (nr != null && string.Equals(nr.Name, dn))
                    yield return nr;
            }
        }
    }
}
