/*
 * Exposes rows from an IVirtualizedReader to data binding as a read-only IBindingList. Setting
 * Reader raises ReaderChanged, whose handler wraps the reader in a new SparseList. Assigning
 * SparseList raises SparseListChanged, which pushes the current FillStrategy into the list and
 * turns its Invalidated event into a Reset ListChanged notification. Item access, Count, Contains
 * and IndexOf read through that SparseList. Sorting stores ListSortDescriptions, converts them
 * into an OrderSpecList on the reader and invalidates the reader; ListChanged is raised on the
 * SynchronizedInvoker's thread when one is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Quarizo
{
    /// <summary>
    /// A simple virtualized BindingList class that does not implement
    /// complex sort and filter methods
    /// </summary>
    public class VirtualizedResourceBindingList : IBindingList, ITypedList, IVirtualizedReaderProvider, ISynchronizedInvokerUser
    {
        /// <summary>
        /// Subscribing to its own Changing/Changed events here is what links Reader, SparseList and
        /// FillStrategy together; an override of an On... method that does not raise its event cuts
        /// that chain.
        /// </summary>
        public VirtualizedResourceBindingList()
        {
            this.ReaderChanging += new EventHandler(VirtualizedResourceBindingList_ReaderChanging);
            this.ReaderChanged += new EventHandler(VirtualizedResourceBindingList_ReaderChanged);
            this.SparseListChanging += new EventHandler(VirtualizedResourceBindingList_SparseListChanging);
            this.SparseListChanged += new EventHandler(VirtualizedResourceBindingList_SparseListChanged);
            this.FillStrategyChanging += new EventHandler(VirtualizedResourceBindingList_FillStrategyChanging);
            this.FillStrategyChanged += new EventHandler(VirtualizedResourceBindingList_FillStrategyChanged);
        }
        #region ISynchronizedInvokerUser Members

        private System.ComponentModel.ISynchronizeInvoke synchronizedInvoker = null;

        /// <summary>
        /// Optional; when null, or when it reports no InvokeRequired, ListChanged is raised on the
        /// calling thread.
        /// </summary>
        public System.ComponentModel.ISynchronizeInvoke SynchronizedInvoker
        {
            get { return this.synchronizedInvoker; }
            set { this.synchronizedInvoker = value; }
        }

        #endregion

        #region Events
        private void VirtualizedResourceBindingList_Initialized(object sender, EventArgs e)
        {
            this.ApplySortDescriptions();
        }

        /// <summary>
        /// Rebuilds Reader.Order from SortDescriptions. Null clears the order; otherwise each
        /// description becomes one OrderSpec in collection order, so the first entry is the primary
        /// key. Reader.Invalidate follows in both cases so the new order takes effect. Any failure,
        /// including the missing-Reader exception thrown inside the try, clears the stored
        /// descriptions, resets the reader's order when a reader exists, and rethrows as an
        /// ApplicationException with the cause as the inner exception.
        /// </summary>
        protected virtual void ApplySortDescriptions()
        {
            try
            {
                if (this.Reader == null)
                    throw new ApplicationException(
                        "Cannot sort a unitialized BindingList that has no Reader");

                
                if (this.SortDescriptions == null)
                {
                    this.Reader.Order = null;
                }
                else
                {
                    OrderSpecList osl = new OrderSpecList();
                    foreach (ListSortDescription lsd in this.SortDescriptions)
                    {
                        AddToOrderSpecList(osl, lsd.PropertyDescriptor, lsd.SortDirection);
                    }
                    this.Reader.Order = osl;
                }
                this.Reader.Invalidate();
            }
            catch (Exception xx)
            {
                // RemoveSort writes the field directly, so this does not re-enter
                // ApplySortDescriptions from inside its own catch.
                this.RemoveSort();
                if (this.Reader != null)
                {
                    this.Reader.Order = null;
                    this.Reader.Invalidate();
                }
                throw new ApplicationException("Unable to perform sort.", xx);
            }
        }

        /// <summary>
        /// Runs after every SparseList assignment, and a null list (no Reader) is skipped. The new
        /// list receives the current FillStrategy, and its Invalidated event is mapped to a Reset
        /// notification.
        /// </summary>
        void VirtualizedResourceBindingList_SparseListChanged(object sender, EventArgs e)
        {
            if (this.SparseList == null)
                return;            
            this.SparseList.FillStrategy = this.FillStrategy;
            this.SparseList.Invalidated += new EventHandler(SparseList_Invalidated);
        }

        void SparseList_Invalidated(object sender, EventArgs e)
        {
            // Reset with index 0 tells bound controls to reread the whole list rather than a
            // single row.
            this.OnListCHanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
        }

        void VirtualizedResourceBindingList_SparseListChanging(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Keeps an existing SparseList in step when FillStrategy is replaced. When there is no
        /// list yet, the SparseListChanged handler picks up the value later.
        /// </summary>
        void VirtualizedResourceBindingList_FillStrategyChanged(object sender, EventArgs e)
        {
            if (this.SparseList == null)
                return;
            this.SparseList.FillStrategy = this.FillStrategy;
        }

        void VirtualizedResourceBindingList_FillStrategyChanging(object sender, EventArgs e)
        {
            
        }

        private void VirtualizedResourceBindingList_ReaderChanging(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every Reader assignment builds a new SparseList over the reader field, even when the
        /// same reader is assigned again. Assigning it through the property triggers
        /// SparseListChanged. A null Reader leaves SparseList null, so Count, Contains, IndexOf and
        /// the indexer require a Reader to be set first.
        /// </summary>
        private void VirtualizedResourceBindingList_ReaderChanged(object sender, EventArgs e)
        {
            if (this.Reader == null)
            {
                this.SparseList = null;
            }
            else
                this.SparseList = new SparseList(reader);
        }
        #endregion

        #region FillStrategy Events
        private SparseList.IFillStrategy fillStrategy = null;

        /// <summary>
        /// The setter raises FillStrategyChanging, stores the value and then raises
        /// FillStrategyChanged, whose handler forwards the value to the SparseList.
        /// </summary>
        public SparseList.IFillStrategy FillStrategy
        {
            get { return fillStrategy; }
            set
            {
                OnFillStrategyChanging();
                fillStrategy = value;
                OnFillStrategyChanged();
            }
        }
        public event EventHandler FillStrategyChanged;

        protected virtual void OnFillStrategyChanged()
        {
            if (FillStrategyChanged != null)
                FillStrategyChanged(this, EventArgs.Empty);
        }

        public event EventHandler FillStrategyChanging;

        protected virtual void OnFillStrategyChanging()
        {
            if (FillStrategyChanging != null)
                FillStrategyChanging(this, EventArgs.Empty);
        }
        #endregion

        #region Reader Events

        private IVirtualizedReader reader = null;
        /// <summary>
        /// Changing fires before the field is written and Changed fires after it, so ReaderChanged
        /// handlers already see the new reader.
        /// </summary>
        public IVirtualizedReader Reader
        {
            get { return reader; }
            set
            {

                OnReaderChanging();
                reader = value;
                OnReaderChanged();
            }
        }
        public event EventHandler ReaderChanged;
        protected virtual void OnReaderChanged()
        {
            if (ReaderChanged != null)
                ReaderChanged(this, EventArgs.Empty);
        }
        public event EventHandler ReaderChanging;
        protected virtual void OnReaderChanging()
        {
            if (ReaderChanging != null)
                ReaderChanging(this, EventArgs.Empty);
        }
        #endregion

        #region SparseList Events
        private SparseList sparseList = null;
        /// <summary>
        /// Same Changing/store/Changed order as Reader, so SparseListChanged handlers see the new
        /// list.
        /// </summary>
        public SparseList SparseList
        {
            get { return sparseList; }
            set
            {
                OnSparseListChanging();
                sparseList = value;

                OnSparseListChanged();
            }
        }
        public event EventHandler SparseListChanged;

        protected virtual void OnSparseListChanged()
        {
            if (SparseListChanged != null)
                SparseListChanged(this, EventArgs.Empty);
        }

        public event EventHandler SparseListChanging;

        protected virtual void OnSparseListChanging()
        {
            if (SparseListChanging != null)
                SparseListChanging(this, EventArgs.Empty);
        }
        #endregion

        #region IBindingList Members
        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public object AddNew()
        {
            throw new NotSupportedException();
        }

        public virtual bool AllowEdit
        {
            get { return false; }
        }

        public virtual bool AllowNew
        {
            get { return false; }
        }

        public virtual bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// Maps a bound property to a reader field name with XmlUtils.GetNodeName, using the
        /// property's attributes and its name; a null result throws ArgumentNullException.
        /// Descending sets the OrderSpec's flag to true, and Ascending sets it to false.
        /// </summary>
        protected virtual void AddToOrderSpecList(OrderSpecList osl, PropertyDescriptor property,
            ListSortDirection direction)
        {
            string fieldName = XmlUtils.GetNodeName(property.Attributes, property.Name);
            if (fieldName == null)
                throw new ArgumentNullException("Property Name");
            OrderSpec orderSpec = new OrderSpec(fieldName, direction == ListSortDirection.Descending);
            osl.Add(orderSpec);
        }

        private ListSortDescriptionCollection sortDescriptions = null;
        /// <summary>
        /// Assigning runs ApplySortDescriptions immediately, so the setter can throw. The setter is
        /// protected, so outside callers go through the ApplySort overloads.
        /// </summary>
        public virtual ListSortDescriptionCollection SortDescriptions
        {
            get { return sortDescriptions; }
            protected set
            {                
                sortDescriptions = value;
                this.ApplySortDescriptions();
            }

        }

        /// <summary>
        /// Replaces any previous multi-column sort with a single description. For example, a
        /// Descending sort on one property yields a one-entry OrderSpecList with the descending
        /// flag set.
        /// </summary>
        public virtual void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            this.SortDescriptions = new ListSortDescriptionCollection(
                new ListSortDescription[] { new ListSortDescription(property, direction) });
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Read from Reader.Order rather than from SortDescriptions. It is false without a reader,
        /// without an order, or with an empty order.
        /// </summary>
        public bool IsSorted
        {
            get
            {
                if (this.Reader == null)
                    return false;
                if (this.Reader.Order == null)
                    return false;
                return this.Reader.Order.Count > 0;
            }
        }

        public event ListChangedEventHandler ListChanged;

        /// <summary>
        /// When InvokeRequired is true, ISynchronizeInvoke.Invoke marshals the call back into this
        /// method on the invoker's thread, where InvokeRequired is false and ListChanged is raised.
        /// Invoke blocks the caller until the handlers finish.
        /// </summary>
        protected virtual void OnListCHanged(object sender, ListChangedEventArgs e)
        {
            if (this.SynchronizedInvoker != null
                && this.SynchronizedInvoker.InvokeRequired)
            {
                this.SynchronizedInvoker.Invoke(new ListChangedEventHandler(OnListCHanged), new object[] { sender, e });
            }
            else
            {
                if (ListChanged != null)
                    ListChanged(sender, e);
            }
        }

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Clears only the stored descriptions through the field, so ApplySortDescriptions is not
        /// called and Reader.Order keeps its current value; IsSorted, which reads the reader, is
        /// unaffected.
        /// </summary>
        public void RemoveSort()
        {
            this.sortDescriptions = null;
        }

        /// <summary>
        /// Reports the first description's direction. With no descriptions it throws
        /// ArgumentNullException, whereas SortProperty returns null in that case.
        /// </summary>
        public ListSortDirection SortDirection
        {
            get
            {
                if (this.SortDescriptions == null || this.SortDescriptions.Count < 1)
                    throw new ArgumentNullException();
                return this.SortDescriptions[0].SortDirection;
            }
        }

        public PropertyDescriptor SortProperty
        {
            get
            {
                if (this.SortDescriptions == null || this.SortDescriptions.Count < 1)
                    return null;
                return this.SortDescriptions[0].PropertyDescriptor;
            }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        #endregion

        #region IList Members

        public int Add(object value)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delegates to SparseList, which exists only while a Reader is set.
        /// </summary>
        public bool Contains(object value)
        {
            return this.SparseList.Contains(value);
        }

        public int IndexOf(object value)
        {
            return this.SparseList.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            throw new NotSupportedException();
        }

        public virtual bool IsFixedSize
        {
            get { return false; }
        }

        public virtual bool IsReadOnly
        {
            get { return true; }
        }

        public void Remove(object value)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads through SparseList. Setting always throws, consistent with IsReadOnly.
        /// </summary>
        public object this[int index]
        {
            get
            {
                object obj = this.SparseList[index];
                return obj;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region ICollection Members

        public void CopyTo(Array array, int index)
        {
            
        }

        /// <summary>
        /// Count is whatever SparseList reports for the reader's data.
        /// </summary>
        public int Count
        {
            get { int c = this.SparseList.Count;  return c; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the SparseList's SyncRoot rather than an object of its own.
        /// </summary>
        public object SyncRoot
        {
            get { return this.SparseList.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns null when no SparseList exists. Otherwise it calls PreCache(0, false) on the
        /// list before returning the list's enumerator.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            if (this.SparseList == null)
                return null;
            this.SparseList.PreCache(0,false);
            return this.SparseList.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Makes the same PreCache call as GetEnumerator without enumerating. It does nothing
        /// before a Reader is set.
        /// </summary>
        public void PreCache()
        {
            if (this.SparseList == null)
                return;
            this.SparseList.PreCache(0,false);
        }

        #region ITypedList Members

        /// <summary>
        /// Column descriptors come from the Reader when it implements ITypedList. A null Reader and
        /// a reader that does not implement ITypedList both end in ArgumentException, because the
        /// cast yields null.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            ITypedList typedList = this.Reader as ITypedList;
            if (typedList == null)
                throw new ArgumentException("The virtualized reader is not a TypedList");
            
            return typedList.GetItemProperties(listAccessors);
        }



        /// <summary>
        /// The list name is the reader field's Title, so a Reader must be set.
        /// </summary>
        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return this.reader.Title;
        }



        #endregion
    }
}
