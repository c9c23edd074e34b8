/*
 * Describes one named, titled view as an ordered list of column definitions, raising
 * PropertyChanging before and PropertyChanged after each property set so observers see both the
 * old and new values. The two Get methods walk the columns in order, look each field name up in
 * ViewFieldDefinitionRegistry.Default.MirViewFieldDefinitions, and keep only the found definitions
 * whose DisplayContext marks them for sorting or filtering.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Quarizo.Properties;

namespace Quarizo.Model
{
    public class ViewDefinition : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as an empty list so a new view can be enumerated and serialized without a null
        /// check.
        /// </summary>
        private ViewColumnDefinitionList viewColumnDefinitions = new ViewColumnDefinitionList();

        /// <summary>
        /// Indicativ of a ColumnDefinition 
        /// </summary>
        [XmlArrayItem("ViewColumnDefinition", typeof(ViewColumnDefinition))]
        [XmlArray("ViewColumnDefinitions")]
        public ViewColumnDefinitionList ViewColumnDefinitions 
        {
            get { return viewColumnDefinitions; }
            set
            {
                // Comparison is by reference, so assigning the same list instance raises no events
                // even if its contents changed.
                if (value != this.viewColumnDefinitions)
                {
                    this.OnPropertyChanging("ViewColumnDefinitions");
                    this.viewColumnDefinitions = value;
                    this.OnPropertyChanged("ViewColumnDefinitions");
                }
            }
        }

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                if (value != this.title)
                {
                    this.OnPropertyChanging("Title");
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        private string name;
        /// <summary>
        /// Unlike Title, Name raises both events on every set, even when the value is unchanged.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                this.OnPropertyChanging("Name");
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }


        /// <summary>
        /// Gets the viewfield definitions that can be sorted for this view.  If not found returns empty list.
        /// </summary>
        /// <returns></returns>
        public ViewFieldDefinitionList GetViewFieldDefinitionsForSort()
        {
            ViewFieldDefinitionList colMiriViewFieldDefintions = new ViewFieldDefinitionList();
            foreach (var v in this.ViewColumnDefinitions)
            {
                // A column whose field name the registry does not resolve gives null and is
                // skipped; a field named by two columns is added twice, in column order.
                ViewFieldDefinition vi = ViewFieldDefinitionRegistry.Default.MirViewFieldDefinitions[v.FieldName];
                // IsForSort is true when DisplayContext contains "Sort", so a context such as
                // "Filter,Sort" passes both here and in the filter method below.
                if ((vi != null) && (vi.IsForSort == true))
                    colMiriViewFieldDefintions.Add(vi);

            }

            return colMiriViewFieldDefintions;
        }

        /// <summary>
        /// Gets the viewfield definitions that can be filtered for this view.  If not found returns empty list.
        /// </summary>
        /// <returns></returns>
        public ViewFieldDefinitionList GetViewFieldDefinitionsForFilter()
        {
            ViewFieldDefinitionList colMiriViewFieldDefintions = new ViewFieldDefinitionList();
            foreach (var v in this.ViewColumnDefinitions)
            {
                ViewFieldDefinition vi = ViewFieldDefinitionRegistry.Default.MirViewFieldDefinitions[v.FieldName];
                // Same walk as the sort method, but keeps definitions whose DisplayContext
                // contains "Filter".
                if ((vi != null) && (vi.IsForFilter == true))
                    colMiriViewFieldDefintions.Add(vi);

            }

            return colMiriViewFieldDefintions;
        }


        #region Event Handling


        /// Property changing notification
        
        public event PropertyChangingEventHandler PropertyChanging;    
        protected virtual void OnPropertyChanging(string property)
        {
            // Reading the handler into a local once means the null check and the call see the same
            // delegate, even if a subscriber is removed in between.
            PropertyChangingEventHandler ev = this.PropertyChanging;
            if (ev != null)
            {
                ev(this, new PropertyChangingEventArgs(property));
            }
        }
        
        /// Property changed notification

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChangedEventHandler ev = this.PropertyChanged;
            if (ev != null)
            {
                ev(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
