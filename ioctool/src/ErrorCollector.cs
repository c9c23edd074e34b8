using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

namespace Quarizo
{
    /// <summary>
    /// Collects errors into a list which can be automatically formatted for
    /// single or multiple line errors.
    /// </summary>
    /// <remarks>
    /// BindingList is used to make sure all error are shown on an async item
    /// processor.
    /// 
    /// ErrorCollector combines the best of ObservableCollection (child
    /// CollectionChanged event)
    /// vs.
    /// BindingList (async robustness).
    /// http://stackoverflow.com/questions/4235585/observablecollectiont-or-bindingt-which-is-more-flexible/4236139#4236139
    /// </remarks>
    public class ErrorCollector : BindingList<Exception>, IErrorCollector, INotifyPropertyChanged
    {
        public ErrorCollector()
        {
            // Defaults to 10. GetErrorDetails treats values below 1 as 1.
            this.MaxErrorsInDetails = 10;
            this.ListChanged += new ListChangedEventHandler(ErrorCollector_ListChanged);
        }

        /// <summary>
        /// These three properties are computed from the list, so every add, remove or clear
        /// notifies bindings of all of them.
        /// </summary>
        void ErrorCollector_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.OnProperyChanged("HasErrors");
            this.OnProperyChanged("ErrorSummary");
            this.OnProperyChanged("ErrorDetails");
        }

        /// <summary>
        /// Formats up to (most recent) Errors, appending like ' (errors 10 of 9)' as needed
        /// </summary>
        /// <param name="max"></param>
        /// <param name="moreFormat">Has 2 args, first is count of 'max', second is count of total errors</param>
        public string GetErrorDetails(int max, string moreFormat)
        {
            // Returns null, not an empty string, when there are no errors.
            if (!this.HasErrors) return null;

            // max is clamped to 1..Count. With 12 errors and max 10, entries 11 down to 2 are
            // listed, and then moreFormat receives 10 and 12.
            if (max < 1) max = 1; // It's the caller's problem to check

            int count = this.Count; // Send to just one count() call as this may be computed
            if (max > count) max = count;

            StringBuilder sb = new StringBuilder();
            for (int i = 1; i <= max; i++)
            {
                var ex = this[count - i]; // Start getting the most recent errors from newest to least-newest

                if (ex.Data != null)
                {
                    // This is the context AddError stored under the same key. A missing or
                    // non-string value adds no label line.
                    var label = ex.Data[string.Empty] as string;
                    if (!string.IsNullOrEmpty(label))
                    {
                        sb.Append(label);
                        sb.Append("\r");
                    }
                }

                sb.Append(ex.Message);
                sb.Append("\r");
            }

            if (count > max)
            {
                sb.AppendFormat(moreFormat, max, count);
            }

            return sb.ToString();
        }

        /// <summary>
        /// like 2 errors 
        /// </summary>
        public int MaxErrorsInDetails
        {
            get;
            set;
        }

        public bool HasErrors { get { return this.Count > 0; } }

        public string ErrorSummary
        {
            // Shows only the newest error, plus the total when there are more. For example, with 3
            // errors: "<message>\r (3 errors)".
            get { return this.GetErrorDetails(1, " ({1} errors)"); }
        }

        public string ErrorDetails
        {
            get { return this.GetErrorDetails(this.MaxErrorsInDetails, "\r[Showing newest {0} of {1} total errors]"); }
        }

        /// <summary>
        /// Returns this list itself, not a copy, so changes made through it raise ListChanged.
        /// </summary>
        public ICollection<Exception> CollectedErrors { get { return this; } }

        public void ResetErrors()
        {
            this.Clear();
        }

        /// <summary>
        /// ex must not be null when context is given, because ex.Data is read first. Adding the
        /// same exception twice overwrites its context and lists it twice.
        /// </summary>
        public void AddError(string context, Exception ex)
        {
            if (context != null && ex.Data != null)
            {
                ex.Data[string.Empty] = context;
            }
            this.Add(ex);
        }

        #region INotifyPropertyChanged Members

        private PropertyChangedEventHandler PropertyChangedEvent;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Lock-free subscribe: if another thread changed the delegate between the read and
            // CompareExchange, the loop retries, so no handler is lost.
            add
            {
                PropertyChangedEventHandler current = this.PropertyChangedEvent;
                PropertyChangedEventHandler previous;

                do
                {
                    previous = current;
                    var next = System.Delegate.Combine(previous, value) as PropertyChangedEventHandler;
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, next, previous);
                } while ((object)current != (object)previous);
            }

            remove
            {
                PropertyChangedEventHandler current = this.PropertyChangedEvent;
                PropertyChangedEventHandler previous;

                do
                {
                    previous = current;
                    var next = System.Delegate.Remove(previous, value) as PropertyChangedEventHandler;
                    current = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.PropertyChangedEvent, next, previous);
                } while ((object)current != (object)previous);
            }
        }
        #endregion

        protected virtual void OnProperyChanged(string propertyName)
        {
            // A local copy is used so a concurrent unsubscribe cannot null the field between the
            // check and the call.
            var handler = this.PropertyChangedEvent;
            if (handler == null) return;

            handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
