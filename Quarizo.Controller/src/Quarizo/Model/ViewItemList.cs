/*
 * A ViewItem list that also holds a ViewFieldDefinitionList. It raises PropertyChanging and
 * PropertyChanged only when that property is replaced; adding or removing items raises no event.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo.Model
{
    /// <summary>
    /// List of ViewItem
    /// </summary>
    public class ViewItemList : List<ViewItem>, INotifyPropertyChanged, INotifyPropertyChanging
    {
        ViewFieldDefinitionList viewFields;

        /// <summary>
        /// Collection of fields that compose each item.
        /// </summary>
        public ViewFieldDefinitionList ViewFields
        {
            get
            {
                return viewFields;
            }
            set
            {
                // This is a reference comparison, so assigning the same list instance raises
                // nothing, and edits inside the list are not reported.
                if (value != viewFields)
                {
                    // Changing is raised before the field is written and Changed after it, so
                    // handlers see the old value first and then the new one.
                    OnPropertyChanging("ViewFields");
                    viewFields = value;
                    OnPropertyChanged("ViewFields");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void OnPropertyChanging(string property)
        {
            // Nothing is raised when no handler is attached.
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

    }
}
