/*
 * Reads an Atom feed through an IRestController and exposes its entries one at a time, along with
 * the paging, filter, order and field metadata the server sends in the feed's VirtualizationInfo.
 * Open calls Invalidate, which downloads a one-entry page at Address and stores its
 * VirtualizationInfo in CachedVirtualizationInfo. Every assignment to CachedVirtualizationInfo
 * fires an event that refills the item types, fields, counts, filter and order from it. ReadAll
 * builds the full address with the current query, takes the first feed the controller yields,
 * caches that feed's VirtualizationInfo and yields each entry through ConvertEntry.
 * GetItemProperties builds property descriptors from the resolved entry types and caches them
 * until the next metadata update.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using Quarizo.Model;
using Quarizo.Web.Atom;

namespace Quarizo
{
    public class VirtualizedFeedReader
        : IVirtualizedReader, IVirtualizable, IRestControllerBound, IAddressable, IQueryByAddress, ITypedList, IErrorProvider, INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Exceptions
        /// <summary>
        /// Thrown from ReadAll when the controller yields no feed at all; unlike a controller
        /// failure, it leaves HasError untouched.
        /// </summary>
        public class NullFeedException
            : Exception
        {
            public NullFeedException()
                : base()
            {
            }
        }
        #endregion

        #region Fields
        private string title;
        private IRestController controller;
        private string address;
        private bool hasError;
        /// <summary>
        /// Backing field for CachedVirtualizationInfo; the setter of that property, not this field,
        /// drives UpdateFromCachedVirtualizationInfo.
        /// </summary>
        private VirtualizationInfo cachedVirtualizationInfo;
        private FilterSpecList includeFilter;
        private OrderSpecList order;
        private PagingSpec paging;
        /// <summary>
        /// These stay null until UpdateFromCachedVirtualizationInfo copies values from a
        /// VirtualizationInfo.
        /// </summary>
        private int? responseRecordCount;
        private int? totalRecords;
        private bool? transmissionComplete;
        private VirtualizationProgres progress;
        #endregion

        #region Property Notification
        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void OnPropertyChanging(string property)
        { if (PropertyChanging != null) PropertyChanging(this, new PropertyChangingEventArgs(property)); }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string property)
        { if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(property)); }
        #endregion

        #region Constructor
        public VirtualizedFeedReader()
        {
            // Subscribed here so that every later assignment to CachedVirtualizationInfo, from
            // Invalidate or ReadAll, refreshes the derived state.
            CachedVirtualizationInfoChanged += FeedVirtualizedReader_CachedVirtualizationInfoChanged;
            // hasError already starts false, so this assignment passes the setter's equality check
            // and raises no HasError events.
            HasError = false;
            Exception = null;
        }
        #endregion

        #region Title
        public string Title
        {
            get { return title; }
            set
            {
                // Changing and Changed are raised even when the new value equals the old one.
                // Title is also overwritten by DownloadVirtualizationInfo and copied into every
                // query by GetCurrentQuery.
                OnTitleChanging();
                title = value;
                OnTitleChanged();
            }
        }
        public event EventHandler TitleChanged;
        protected virtual void OnTitleChanged()
        { if (TitleChanged != null) TitleChanged(this, EventArgs.Empty); }

        public event EventHandler TitleChanging;
        protected virtual void OnTitleChanging()
        { if (TitleChanging != null) TitleChanging(this, EventArgs.Empty); }
        #endregion

        #region Controller
        public IRestController Controller
        {
            get { return controller; }
            set
            {
                OnControllerChanging();
                controller = value;
                OnControllerChanged();
            }
        }
        public event EventHandler ControllerChanged;
        protected virtual void OnControllerChanged()
        { if (ControllerChanged != null) ControllerChanged(this, EventArgs.Empty); }

        public event EventHandler ControllerChanging;
        protected virtual void OnControllerChanging()
        { if (ControllerChanging != null) ControllerChanging(this, EventArgs.Empty); }
        #endregion

        #region Address
        /// <summary>
        /// Raises no change events. Download (via Invalidate) and GetAddressWithQuery call string
        /// methods on this value, so it must be set before Open, Invalidate or ReadAll.
        /// </summary>
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        #endregion

        #region Supported Types
        /// <summary>
        /// ItemTypes holds the server's MIME types and EntryTypes the runtime types resolved from
        /// them, both replaced together on each metadata update.
        /// </summary>
        public IList<string> ItemTypes { get; protected set; }
        public IList<Type> EntryTypes { get; protected set; }
        /// <summary>
        /// Never returns null in this form: an unknown MIME type, or a format without a runtime
        /// type, throws ApplicationException instead.
        /// </summary>
        protected virtual Type ResolveMimeType(string mimeType)
        {
            DataFormat format = DataFormat.FromMimeType(mimeType, true);
            if (format == null)
                throw new ApplicationException(string.Format("No data format found for MIME type \"{0}\"", mimeType));
            if (format.RuntimeType == null)
                throw new ApplicationException(string.Format("No runtime type in data format \"{0}\" for \"{1}\"", format, mimeType));
            return format.RuntimeType;
        }
        #endregion

        #region Caching
        private void FeedVirtualizedReader_CachedVirtualizationInfoChanged(object sender, EventArgs e)
        {
            UpdateFromCachedVirtualizationInfo(CachedVirtualizationInfo);
        }

        /// <summary>
        /// CanVirtualize becomes true even when vi is null; in that case all other state stays as
        /// it was. If ResolveMimeType throws partway, ItemTypes already holds the new list while
        /// EntryTypes still holds the old one, and the exception travels out through the
        /// CachedVirtualizationInfo setter.
        /// </summary>
        protected virtual void UpdateFromCachedVirtualizationInfo(VirtualizationInfo vi)
        {
            CanVirtualize = true;

            if (vi == null)
                return;

            ItemTypes = vi.MimeTypes;
            List<Type> entryTypes = new List<Type>();
            foreach (string mimeType in ItemTypes)
            {
                Type type = ResolveMimeType(mimeType);
                // Only an override of ResolveMimeType can return null here; the base method throws
                // instead.
                if (type != null)
                    entryTypes.Add(type);
            }
            EntryTypes = entryTypes;
            // Clearing the cache makes the next GetItemProperties call rebuild its descriptors
            // from the new EntryTypes and Fields.
            this.itemProperties = null;

            this.Fields = vi.Fields;

            TransmissionComplete = vi.IsComplete;
            ResponseRecordCount = vi.RecordCount;
            TotalRecords = vi.RecordTotal;

            // IncludeFilter and Order raise their change events here; ResponseStartIndex is a
            // plain property and raises none.
            IncludeFilter = vi.IncludeFilter;
            Order = vi.Order;
            ResponseStartIndex = vi.StartIndex;
        }
        #endregion

        #region Opening/Closing
        /// <summary>
        /// Set by Open; there is no working counterpart, because Close throws.
        /// </summary>
        public bool IsOpen { get; set; }
        #endregion

        #region Exception
        public System.Exception Exception
        {
            get { return exception; }
            set
            {
                OnExceptionChanging();
                exception = value;
                OnExceptionChanged();
            }
        }
        public event EventHandler ExceptionChanged;
        protected virtual void OnExceptionChanged()
        { if (ExceptionChanged != null) ExceptionChanged(this, EventArgs.Empty); }

        public event EventHandler ExceptionChanging;
        protected virtual void OnExceptionChanging()
        { if (ExceptionChanging != null) ExceptionChanging(this, EventArgs.Empty); }
        #endregion

        #region HasError
        /// <summary>
        /// Unlike the other properties, events fire only on a real change. ReadAll sets this to
        /// true when the controller fails, and from then on ReadAll yields nothing.
        /// </summary>
        public bool HasError
        {
            get { return hasError; }
            set
            {
                if (hasError != value)
                {
                    OnHasErrorChanging();
                    hasError = value;
                    OnHasErrorChanged();
                }
            }
        }
        public event EventHandler HasErrorChanged;
        protected virtual void OnHasErrorChanged()
        { if (HasErrorChanged != null) HasErrorChanged(this, EventArgs.Empty); }

        public event EventHandler HasErrorChanging;
        protected virtual void OnHasErrorChanging()
        { if (HasErrorChanging != null) HasErrorChanging(this, EventArgs.Empty); }
        #endregion

        #region Downloading
        /// <summary>
        /// Requests a single-entry page of the feed from the server so that the
        /// feed title and its VirtualizationInfo can be read.
        /// </summary>
        /// <exception cref="Exception">If Controller equals null or an internal exception is thrown during download.</exception>
        protected virtual VirtualizationInfo DownloadVirtualizationInfo(string baseHref)
        {
            try
            {
                // A fresh builder is used, so forcing one-entry paging below does not change the
                // reader's own Paging property.
                MirUriQueryBuilder query = GetCurrentQuery();
                // Only the title and metadata are needed, so a single-entry page is requested.
                query.Paging = new PagingSpec(0, 1);

                Feed feed = Download(baseHref, query);
                if (feed == null)
                    return null;

                // A feed with a null Title throws here; the catch below records that as Exception.
                Title = feed.Title.BodyText;
                return feed.VirtualizationInfo;
            }
            catch (Exception e)
            {
                // Recorded before rethrowing. Invalidate then catches the exception, and
                // OnInvalidated assigns it to Exception again.
                Exception = e;
                throw e;
            }
        }
        protected virtual Feed Download(string baseHref, MirUriQueryBuilder query)
        {
            if (Controller == null)
                throw new ArgumentNullException("Controller");

            string qs = query.BuildQuery();
            if (baseHref.Contains("q="))
            {
                // If you send in a q, the server assumes everything after the q is content
                var kvp = baseHref.Split('&', '?');
                foreach (string s in kvp)
                {
                    // Contains matches any "q=" substring, such as "seq=5", but only a segment
                    // that starts with "q=" is carried over.
                    if (s.StartsWith("q="))
                    {
                        qs = string.Format("{0}&{1}", qs, s);
                    }
                }
            }

            string href = baseHref;
            string addressBase = baseHref;
            if (baseHref.IndexOf('?') >= 0)
            {
                addressBase = baseHref.Substring(0, baseHref.IndexOf('?'));
            }
            // When the built query is empty, href stays baseHref with its original query string
            // intact.
            if (!string.IsNullOrEmpty(qs))
                href = string.Format("{0}?{1}", addressBase, qs);

            // Only the first item is taken; an empty result returns null, and an item that is not
            // a Feed throws InvalidCastException.
            foreach (object item in Controller.Read(href, typeof(Feed)))
            {
                Feed feed = (Feed)item;
                return feed;
            }
            return null;
        }
        #endregion


        #region CachedVirtualizationInfo
        public VirtualizationInfo CachedVirtualizationInfo
        {
            get { return cachedVirtualizationInfo; }
            // Events fire on every assignment, including the same or a null value. Changed runs
            // UpdateFromCachedVirtualizationInfo through the constructor's subscription.
            set
            {
                OnCachedVirtualizationInfoChanging();
                cachedVirtualizationInfo = value;
                OnCachedVirtualizationInfoChanged();
            }
        }
        public event EventHandler CachedVirtualizationInfoChanged;
        protected virtual void OnCachedVirtualizationInfoChanged()
        { if (CachedVirtualizationInfoChanged != null) CachedVirtualizationInfoChanged(this, EventArgs.Empty); }

        public event EventHandler CachedVirtualizationInfoChanging;
        protected virtual void OnCachedVirtualizationInfoChanging()
        { if (CachedVirtualizationInfoChanging != null) CachedVirtualizationInfoChanging(this, EventArgs.Empty); }
        #endregion

        #region Operations


        /// <summary>
        /// IsOpen is set before Invalidate runs and stays true even if the download fails. Any
        /// failure is reported only through Exception and the Invalidated event, not thrown.
        /// </summary>
        public virtual void Open()
        {
            IsOpen = true;
            Invalidate();
        }

        public void Close()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// False until UpdateFromCachedVirtualizationInfo first runs.
        /// </summary>
        public bool CanVirtualize { get; protected set; }

        private System.Exception exception = null;
        /// <summary>
        /// Hook applied by ReadAll to each entry; this version returns the Entry unchanged.
        /// </summary>
        protected virtual object ConvertEntry(Feed feed, Entry entry)
        {
            return entry;
        }

        public event EventHandler Invalidated;
        /// <summary>
        /// Exception is assigned before the handler check, so a successful pass (error null) clears
        /// an earlier error even with no subscribers. On failure, handlers receive an
        /// ErrorEventArgs carrying the error instead of EventArgs.Empty.
        /// </summary>
        protected virtual void OnInvalidated(Exception error)

        {
            Exception = error;
            EventHandler handler = Invalidated;
            if (handler == null)
                return;

            EventArgs e = EventArgs.Empty;
            if (error != null)
            {
                e = new ErrorEventArgs(error);
            }
            handler(this, e);
        }

        public event EventHandler Invalidating;
        protected virtual void OnInvalidating()
        {
            if (Invalidating != null) Invalidating(this, EventArgs.Empty);
        }

        /// <summary>
        /// Runs Invalidating, downloads the metadata and caches it, and raises Invalidated in the
        /// finally block whatever happened. Any exception is caught and turned into a false return,
        /// including one from an Invalidating handler or from the metadata update. A missing feed
        /// counts as success and caches null, and HasError is never touched here.
        /// </summary>
        public virtual bool Invalidate()
        {
            Exception error = null;
            try
            {
                OnInvalidating();
                var vi = DownloadVirtualizationInfo(Address);
                CachedVirtualizationInfo = vi;
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                OnInvalidated(error);
            }
            return error == null;
        }

        protected object defaultItem = null;
        /// <summary>
        /// Lazily creates one shared Entry and returns the same instance on every call; a derived
        /// class can preset the protected field instead.
        /// </summary>
        public virtual object GetDefaultItem()
        {
            if (defaultItem == null)
                defaultItem = new Entry();
            return defaultItem;
        }
        protected object errorItem = null;
        /// <summary>
        /// Kept separate from defaultItem, so the error placeholder and the default placeholder are
        /// distinct instances.
        /// </summary>
        public virtual object GetErrorItem()
        {
            if (errorItem == null)
                errorItem = new Entry();
            return errorItem;
        }
        /// <summary>
        /// As an iterator, none of this runs until enumeration starts, so HasError is checked and
        /// exceptions surface from the first MoveNext. Unlike DownloadVirtualizationInfo, this uses
        /// the reader's own Paging. A null Controller fails inside the try and also sets HasError.
        /// </summary>
        public virtual System.Collections.IEnumerable ReadAll()
        {
            if (this.HasError)
                yield break;

            string href = GetAddressWithQuery();
            Feed feed = null;
            try
            {
                foreach (object item in Controller.Read(href, typeof(Feed)))
                {
                    feed = (Feed)item;
                    break;
                }
            }
            catch (Exception e)
            {
                HasError = true;
                Exception = e;
                throw;
            }
            if (feed == null)
                throw new NullFeedException();
            // The metadata is cached before the first entry is yielded, so counts and fields
            // already describe this response when the consumer sees data.
            CachedVirtualizationInfo = feed.VirtualizationInfo;

            foreach (Entry entry in feed.Entries)
            {
                object data = ConvertEntry(feed, entry);
                yield return data;
            }
        }
        #endregion

        #region Filter / Sorting

        public Operation DetectedCapabilities { get; set; }
        public FieldList Fields { get; set; }
        public FilterSpecList IncludeFilter
        {
            get { return includeFilter; }
            set
            {
                OnIncludeFilterChanging();
                includeFilter = value;
                OnIncludeFilterChanged();
            }
        }
        public event EventHandler IncludeFilterChanged;
        protected virtual void OnIncludeFilterChanged()
        { if (IncludeFilterChanged != null) IncludeFilterChanged(this, EventArgs.Empty); }

        public event EventHandler IncludeFilterChanging;
        protected virtual void OnIncludeFilterChanging()
        { if (IncludeFilterChanging != null) IncludeFilterChanging(this, EventArgs.Empty); }

        public OrderSpecList Order
        {
            get { return order; }
            set
            {
                OnOrderChanging();
                order = value;
                OnOrderChanged();
            }
        }
        public event EventHandler OrderChanged;
        protected virtual void OnOrderChanged()
        { if (OrderChanged != null) OrderChanged(this, EventArgs.Empty); }

        public event EventHandler OrderChanging;
        protected virtual void OnOrderChanging()
        { if (OrderChanging != null) OrderChanging(this, EventArgs.Empty); }
        #endregion


        #region Virtualization
        /// <summary>
        /// Copied into each query by GetCurrentQuery, and used as is only by ReadAll.
        /// </summary>
        public PagingSpec Paging
        {
            get { return paging; }
            set
            {
                OnPagingChanging();
                paging = value;
                OnPagingChanged();
            }
        }
        public event EventHandler PagingChanged;
        protected virtual void OnPagingChanged()
        { if (PagingChanged != null) PagingChanged(this, EventArgs.Empty); }

        public event EventHandler PagingChanging;
        protected virtual void OnPagingChanging()
        { if (PagingChanging != null) PagingChanging(this, EventArgs.Empty); }

        /// <summary>
        /// Plain auto-property with no change events, filled from vi.StartIndex.
        /// </summary>
        public int? ResponseStartIndex { get; set; }
        public int? ResponseRecordCount
        {
            get { return responseRecordCount; }
            set
            {
                OnResponseRecordCountChanging();
                responseRecordCount = value;
                OnResponseRecordCountChanged();
            }
        }
        public event EventHandler ResponseRecordCountChanged;
        protected virtual void OnResponseRecordCountChanged()
        { if (ResponseRecordCountChanged != null) ResponseRecordCountChanged(this, EventArgs.Empty); }

        public event EventHandler ResponseRecordCountChanging;
        protected virtual void OnResponseRecordCountChanging()
        { if (ResponseRecordCountChanging != null) ResponseRecordCountChanging(this, EventArgs.Empty); }

        public int? TotalRecords
        {
            get { return totalRecords; }
            set
            {
                OnTotalRecordsChanging();
                totalRecords = value;
                OnTotalRecordsChanged();
            }
        }
        public event EventHandler TotalRecordsChanged;
        protected virtual void OnTotalRecordsChanged()
        { if (TotalRecordsChanged != null) TotalRecordsChanged(this, EventArgs.Empty); }

        public event EventHandler TotalRecordsChanging;
        protected virtual void OnTotalRecordsChanging()
        { if (TotalRecordsChanging != null) TotalRecordsChanging(this, EventArgs.Empty); }

        public bool? TransmissionComplete
        {
            get { return transmissionComplete; }
            set
            {
                OnTransmissionCompleteChanging();
                transmissionComplete = value;
                OnTransmissionCompleteChanged();
            }
        }
        public event EventHandler TransmissionCompleteChanged;
        protected virtual void OnTransmissionCompleteChanged()
        { if (TransmissionCompleteChanged != null) TransmissionCompleteChanged(this, EventArgs.Empty); }

        public event EventHandler TransmissionCompleteChanging;
        protected virtual void OnTransmissionCompleteChanging()
        { if (TransmissionCompleteChanging != null) TransmissionCompleteChanging(this, EventArgs.Empty); }

        public VirtualizationProgres Progress
        {
            get { return progress; }
            set
            {
                OnProgressChanging();
                progress = value;
                OnProgressChanged();
            }
        }
        public event EventHandler ProgressChanged;
        protected virtual void OnProgressChanged()
        { if (ProgressChanged != null) ProgressChanged(this, EventArgs.Empty); }

        public event EventHandler ProgressChanging;
        protected virtual void OnProgressChanging()
        { if (ProgressChanging != null) ProgressChanging(this, EventArgs.Empty); }
        #endregion


        #region Query/Address Parsing
        /// <summary>
        /// True only when Address is non-empty and contains '?'.
        /// </summary>
        public bool HasQuery
        {
            get
            {
                return !string.IsNullOrEmpty(Address) && Address.IndexOf('?') >= 0;
            }
        }


        /// <summary>
        /// Returns a new builder on each call, filled from the current filter, order, paging and
        /// title.
        /// </summary>
        protected virtual MirUriQueryBuilder GetCurrentQuery()
        {
            return new MirUriQueryBuilder()
            {
                IncludeFilter = IncludeFilter,
                Order = Order,
                Paging = Paging,
                Title = Title
            };
        }

        public string GetAddressWithQuery()
        {
            MirUriQueryBuilder query = GetCurrentQuery();

            string qs = query.BuildQuery();
            if (Address.Contains("q="))
            {
                // If you send in a q, the server assumes everything after the q is content
                var kvp = Address.Split('&', '?');
                foreach (string s in kvp)
                {
                    if (s.StartsWith("q="))
                    {
                        qs = string.Format("{0}&{1}", qs, s);
                    }
                }
            }

            string addressBase = Address;
            if (Address.IndexOf('?') >= 0)
            {
                addressBase = Address.Substring(0, Address.IndexOf('?'));
            }
            string href = string.Format("{0}?{1}", addressBase, qs);

            return href;
        }
        /// <summary>
        /// Returns Address exactly as stored, including any query string it already has.
        /// </summary>
        public string GetAddressNoQuery()
        {
            return Address;
        }
        #endregion


        /// <summary>
        /// Returns the first field whose Name equals the node name XmlUtils.GetNodeName derives
        /// from the property's attributes and name. Returns null when fields is null or nothing
        /// matches.
        /// </summary>
        public static Field FindField(List<Field> fields, PropertyDescriptor property)
        {
            if (fields == null)
                return null;

            Field field = fields.Find(thisField =>
                thisField.Name == XmlUtils.GetNodeName(property.Attributes, property.Name)
            );

            return field;
        }


        /// <summary>
        /// Cache for GetItemProperties, cleared by UpdateFromCachedVirtualizationInfo.
        /// </summary>
        private PropertyDescriptorCollection itemProperties = null;
        /// <summary>
        /// Wraps a property descriptor that matched a server field, keeping that Field together
        /// with sortable and filterable flags.
        /// </summary>
        public class FieldPropertyDescriptor : CustomPropertyDescriptor
        {
            public FieldPropertyDescriptor(PropertyDescriptor parent)
                : base(parent)
            { }

            public bool IsSortable { get; set; }
            public bool IsFilterable { get; set; }
            public Field Field { get; set; }

            public override string ToString()
            {
                return string.Format("{0} {1} [{2}]", this.Name, PropertyType, ComponentType);
            }
        }
        /// <summary>
        /// listAccessors is ignored, and the result is reused until the cache is cleared. Before
        /// any metadata arrives, EntryTypes is null and NamedResource's properties are used.
        /// Properties from all entry types are concatenated, so types sharing a property name
        /// contribute one descriptor each.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            if (itemProperties == null)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();

                IList<Type> entryTypes = EntryTypes;
                if (entryTypes == null)
                    entryTypes = new List<Type>(new Type[] { typeof(NamedResource) });

                foreach (Type type in entryTypes)
                {
                    foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(type))
                    {
                        PropertyDescriptor newProperty = property;

                        // Find matching field
                        Field field = FindField(Fields, property);
                        // Only properties matched to a server field are wrapped and marked
                        // sortable and filterable; all others keep their plain descriptor.
                        if (field != null)
                        {
                            newProperty = new FieldPropertyDescriptor(property)
                            {
                                Field = field,
                                IsSortable = true,
                                IsFilterable = true,
                            };
                        }
                        properties.Add(newProperty);
                    }
                }

                itemProperties = new PropertyDescriptorCollection(properties.ToArray());
            }
            return itemProperties;
        }

        /// <summary>
        /// Not supported; callers of ITypedList here must rely on GetItemProperties alone.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            throw new NotSupportedException();
        }

        public event ErrorEventHandler Error;
        /// <summary>
        /// Wraps the exception in an ErrorEventArgs and raises Error if anyone subscribed. This is
        /// separate from the Invalidated event and does not touch Exception or HasError.
        /// </summary>
        protected virtual void OnError(Exception ex)
        {
            ErrorEventHandler h = Error;
            ErrorEventArgs ea = new ErrorEventArgs(ex);
            if (h != null)
                h(this, ea);
        }
    }
}
