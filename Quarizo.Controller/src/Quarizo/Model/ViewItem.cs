using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    /// <summary>
    /// Represents a view result for use with ViewController and ViewContainer
    /// </summary>
    public class ViewItem : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        object tag;

        /// <summary>
        /// Gets or sets the non-atom view custom result data.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set
            {
                // Reference comparison. Setting the same object again raises no events.
                if (value != tag)
                {
                    OnPropertyChanging("Tag");
                    tag = value;
                    OnPropertyChanged("Tag");
                }
            }
        }

        /// <summary>
        /// Returns a viewitem's mimetype field. May be null.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetMimeType(ViewItem item)
        {
            // The field is looked up twice, once for the check and once for the value. A value
            // that is not a string also yields null.
            if (item != null && item.ViewFields != null && item.ViewFields["mime_type"] != null)
            {
                return item.ViewFields["mime_type"].Value as string;
            }
            else return null;
        }

        /// <summary>
        /// Gets or sets the resultset field list.
        /// </summary>
        ViewFieldList viewFields;

        ///<summary>
        /// Gets or sets the resultset field list.
        /// </summary>
        public ViewFieldList ViewFields
        {
            get { return viewFields; }
            set
            {
                // Every setter in this class raises PropertyChanging before the store and
                // PropertyChanged after it, so listeners see the old value and then the new one.
                if (value != viewFields)
                {
                    OnPropertyChanging("ViewFields");
                    viewFields = value;
                    OnPropertyChanged("ViewFields");
                }
            }
        }

        bool hasError = false;

        /// <summary>
        /// Gets or sets whether or not the item an error state
        /// </summary>
        public bool HasError
        {
            get { return hasError; }
            set
            {
                if (value != hasError)
                {
                    OnPropertyChanging("HasError");
                    hasError = value;
                    OnPropertyChanged("HasError");
                }
            }
        }

        Exception exception = null;

        /// <summary>
        /// Gets or sets the error exception.
        /// </summary>
        public Exception Exception
        {
            get
            {
                return exception;
            }
            set
            {
                // Unlike the other setters, this one has no equality check, so assigning the same
                // exception still raises both events.
                OnPropertyChanging("Exception");
                exception = value;
                OnPropertyChanged("Exception");
            }
        }

        string errorMessage = string.Empty;

        /// <summary>
        /// Gets or sets the human readable error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set 
            {
                // The comparison is by string value. The field starts as empty, not null.
                if (value != errorMessage)
                {
                    OnPropertyChanging("ErrorMessage");
                    errorMessage = value;
                    OnPropertyChanged("ErrorMessage"); 
                }
            }
        }

        bool isDefault = false;

        /// <summary>
        /// Gets or sets whether or not this item is the default item in the browse result
        /// </summary>
        /// <remarks>
        /// For atom formatted browse responses, only a single item in the main feed can be marked the default, 
        /// this property only affects items from fallback (non-atom) browse responses
        /// </remarks>
        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                if (value != isDefault)
                {
                    OnPropertyChanging("IsDefault");
                    isDefault = value;
                    OnPropertyChanged("IsDefault");
                }
            }
        }

        Quarizo.Web.Atom.LinkList links;

        /// <summary>
        /// Gets or sets any resource links to this resource.
        /// </summary>
        public Quarizo.Web.Atom.LinkList Links
        {
            get { return links;}
            set
            {
                if (value != links)
                {
                    OnPropertyChanging("Links");
                    links = value;
                    OnPropertyChanged("Links");
                }
            }
        }


        /// <summary>
        /// Returns the default link for the result - either from the link list or
        /// </summary>
        /// <returns></returns>
        public Quarizo.Web.Atom.Link GetDefaultLink()
        {
            // With no links there is no default link, even for job summaries.
            if (links == null)
                return null;

            // sigh... there is a special rule for job summaries...
            if (ViewFields != null && ViewFields["mime_type"] != null && ViewFields["mime_type"].Value != null && ViewFields["mime_type"].Value.ToString() == "application/vnd.quarizo.jobsummary+xml" && links["job"] != null)
                return links["job"];

            return links.GetSelfLink();
        }

        /// <summary>
        /// Null means not yet known. The getter calls GetIsFavorite each time the value is still
        /// null.
        /// </summary>
        bool? isFavorite = null;

        /// <summary>
        /// Kept out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public bool? IsFavorite
        {
            get
            {
                if (!isFavorite.HasValue)
                {
                    GetIsFavorite();
                }
                return isFavorite;
            }
            set
            {
                if (value != isFavorite)
                {
                    OnPropertyChanging("IsFavorite");
                    isFavorite = value;
                    OnPropertyChanged("IsFavorite");
                }
            }
        }

        public void GetIsFavorite()
        {
            
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanging.PropertyChanging"/> event before a property value changes.
        /// </summary>
        /// <param name="property">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanging(string property)
        {
            // Handlers are invoked only when at least one is attached.
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(property));
        }


        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="INotifyPropertyChanged.PropertyChanged"/> event after a property value has changed.
        /// </summary>
        /// <param name="property">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
