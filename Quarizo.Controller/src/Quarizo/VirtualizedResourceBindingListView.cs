/*
 * Extends the virtualized binding list with text filtering and multi-column sorting. The
 * constructor installs a 100-row page fill strategy and subscribes to its own FilterChanged event.
 * Assigning Filter therefore parses the text into a FilterSpecList, makes it the reader's
 * IncludeFilter and invalidates the reader. The IResourceBindingList lookup and reset members
 * throw NotSupportedException.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace Quarizo
{
    /// <summary>
    /// Adds filtering and advanced sorting to on virtualized data
    /// similar to a SQL view.
    /// </summary>
    public class VirtualizedResourceBindingListView : VirtualizedResourceBindingList, IBindingListView, Model.IResourceBindingList
    {
        #region Filter
        private string filter = null;
        public virtual string Filter
        {
            get { return this.filter; }
            set
            {
                OnFilterChanging();
                this.filter = value;
                OnFilterChanged();
            }
        }

        public event EventHandler FilterChanged;

        protected virtual void OnFilterChanged()
        {
            if (FilterChanged != null)
                FilterChanged(this, EventArgs.Empty);
        }

        public event EventHandler FilterChanging;

        protected virtual void OnFilterChanging()
        {
            if (FilterChanging != null)
                FilterChanging(this, EventArgs.Empty);
        }
        #endregion        

        /// <summary>
        /// The regex has two alternatives. The first is a field, one of =, &lt; or &gt;, and a bare
        /// value of word characters, '-' or ':'; for example, Status=open gives field Status, op =
        /// and val open. The second is a field, a space, like, a space and a double-quoted value;
        /// for example, Title like "report" gives val report without the quotes.
        /// </summary>
        private System.Text.RegularExpressions.Regex rowFilterRegex =
            new System.Text.RegularExpressions.Regex(
            @"(?<field>\w+)(?<op>\=|\<|\>)((?<val>(\w|\-|\:)+))"
            + @"|(?<field>\w+)( (?<op>like) \""(?<val>[^\""]+)\"")");

        /// <summary>
        /// Use the row filter to apply a filter to the VirtualizedResourceBindingList
        /// </summary>
        void VirtualizedResourceBindingListView_FilterChanged(object sender, EventArgs e)
        {
            // Null or empty text removes the filter. Each regex match becomes one FilterSpec, so
            // Age>30 City=Oslo yields two specs in text order. Unmatched text is skipped, and text
            // with no match at all sets an empty list as the IncludeFilter. The operator text is
            // converted through FilterOperatorConverter, and the value is passed as a string. Both
            // branches use Reader, so it must be set before Filter is assigned.
            if (string.IsNullOrEmpty(this.Filter))
            {
                this.RemoveFilter();
                return;
            }
            FilterSpecList filterList = new FilterSpecList();
            Match m = this.rowFilterRegex.Match(this.Filter);
            while (m.Success)
            {
                string fieldName = m.Groups["field"].Value;
                string op = m.Groups["op"].Value;
                string val = m.Groups["val"].Value;
                FilterOperator filterOp = VirtualizationHeaders.FilterOperatorConverter.StringToEnum(op.Trim());
                FilterSpec filterSpec = FilterSpec.Create(filterOp, new object[] { val });
                filterSpec.FieldName = fieldName;
                filterList.Add(filterSpec);
                m = m.NextMatch();
            }
            this.Reader.IncludeFilter = filterList;
            this.Reader.Invalidate();
        }

        #region Advanced Sorting
        /// <summary>
        /// Every descriptor is checked before SortDescriptions is assigned. One descriptor that is
        /// not a FieldPropertyDescriptor rejects the whole set with NotSupportedException and
        /// leaves the current sort unchanged.
        /// </summary>
        public virtual void ApplySort(ListSortDescriptionCollection sorts)
        {
            foreach (ListSortDescription lsd in sorts)
            {
                VirtualizedFeedReader.FieldPropertyDescriptor fpd = lsd.PropertyDescriptor 
                    as VirtualizedFeedReader.FieldPropertyDescriptor;
                if (fpd == null)
                    throw new NotSupportedException(string.Format("Cannot sort on {0}", lsd.PropertyDescriptor));
            }
            this.SortDescriptions = sorts;
        }
        #endregion

        #region Misc

        private static SparseList.PageFillStrategy GetPageStrategy(int pageSize)
        {
            SparseList.PageFillStrategy pfs = new Quarizo.SparseList.PageFillStrategy();
            pfs.PageSize = pageSize;
            return pfs;
        }

        /// <summary>
        /// The base constructor has already wired the chain, so this strategy is pushed into each
        /// SparseList created when a Reader is set later.
        /// </summary>
        public VirtualizedResourceBindingListView()
        {
            this.FillStrategy = GetPageStrategy(100);
            this.FilterChanged += new EventHandler(VirtualizedResourceBindingListView_FilterChanged);
        }

        /// <summary>
        /// Clears IncludeFilter and invalidates the reader, but leaves the Filter text unchanged.
        /// </summary>
        public virtual void RemoveFilter()
        {
            this.Reader.IncludeFilter = null;
            this.Reader.Invalidate();            
        }

        public virtual bool SupportsAdvancedSorting
        {
            get { return true; }
        }

        public virtual bool SupportsFiltering
        {
            get { return true; }
        }
        #endregion

        #region IResourceBindingList
        public int FindByAddress(string href)
        {
            throw new NotSupportedException();
        }

        public int FindByAddressToRemove(string href)
        {
            throw new NotSupportedException();
        }

        public void ResetItem(int position)
        {
            throw new NotSupportedException();
        }

        public void ResetBindings()
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
