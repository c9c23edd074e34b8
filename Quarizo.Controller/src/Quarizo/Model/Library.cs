using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    /// <summary>
    /// Provides a base class for library resources.
    /// </summary>
    [DataFormatAttribute(VendorScopedSubType = "library")]
    public abstract class Library : NamedResource, IListSource, IProvideDefaultContainer, IQueryByAddress
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Quarizo.Library"/> class.
        /// </summary>
        public Library()
        {
            // The MIME type is always the Library type's, so every subclass shares it.
            this.MimeType = DataFormat.GetMimeType(typeof(Library));
        }

        /// <summary>
        /// Gets or sets the default container of the library.
        /// </summary>
        [XmlIgnoreAttribute()]
        public abstract IResourceContainer DefaultContainer { get; set; }

        #region INamedResource Members

        /// <summary>
        /// Creates a shallow copy of the current library using a shallow copy of the <see cref="Quarizo.Model.Resource.DefaultContainer"/>.
        /// </summary>
        public override Resource CreateCopy(bool includeAddress)
        {
            Resource copy = base.CreateCopy(includeAddress);

            Library library = copy as Library;
            if (library != null && this.DefaultContainer != null)
            {
                // Create a shallow copy of the default container for detached indirect
                // edit scenarios in which the library uses a virtualized resource container
                // for persistence.
                library.DefaultContainer = this.DefaultContainer.CreateCopy(true) as IResourceContainer;
            }

            return copy;
        }

        /// <summary>
        /// Gets a value indicating whether this resource supports shallow copy; always returns false.
        /// </summary>
        /// <value>False.</value>
        [System.ComponentModel.Browsable(false)]
        public override bool CanCreateShallowCopy
        {
            get { return false; }
        }

        #endregion

        #region IListSource Members

        /// <summary>
        /// Gets a value indicating whether the collection is a collection of <see cref="System.Collections.IList" /> objects.
        /// </summary>
        /// <value>The value of the default container; false if there is none.</value>
        public virtual bool ContainsListCollection
        {
            get { if (this.DefaultContainer == null) return false; return this.DefaultContainer.ContainsListCollection; }
        }

        /// <summary>
        /// Returns the default list for the library.
        /// </summary>
        /// <returns>The list of the default container.</returns>
        public virtual System.Collections.IList GetList()
        {
            if (this.DefaultContainer == null) return null;
            return this.DefaultContainer.GetList();
        }

        #endregion


        #region IQueryByAddress Members

        [XmlIgnoreAttribute()]
        public bool HasQuery
        {
            get
            {
                var qba = this.DefaultContainer as IQueryByAddress;
                if (qba != null)
                    return qba.HasQuery;
                return false;
            }
        }

        /// <summary>
        /// Containers that cannot hold a query fall back to the address with no query, which is the
        /// library's own Address.
        /// </summary>
        public string GetAddressWithQuery()
        {
            var qba = this.DefaultContainer as IQueryByAddress;
            if (qba != null)
                return qba.GetAddressWithQuery();
            return this.GetAddressNoQuery();
        }

        public string GetAddressNoQuery()
        {
            var qba = this.DefaultContainer as IQueryByAddress;
            if (qba != null)
                return qba.GetAddressNoQuery();
            return this.Address;
        }

        #endregion

        /// <summary>
        /// Represents a view onto the library.
        /// </summary>
        public class View : INotifyPropertyChanged, INotifyPropertyChanging
        {
            #region INotifyPropertyChanging Members

            public event PropertyChangingEventHandler PropertyChanging;

            protected virtual void OnPropertyChanging(string property)
            {
                if (this.PropertyChanging != null)
                    this.PropertyChanging(this, new PropertyChangingEventArgs(property));
            }

            #endregion

            #region INotifyPropertyChanged Members

            protected virtual void OnPropertyChanged(string property)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }

            public event PropertyChangedEventHandler PropertyChanged;

            #endregion


            private string address;

            [System.Xml.Serialization.XmlAttribute("href")]
            public string Address
            {
                get { return this.address; }
                set
                {
                    if ((value != this.address))
                    {
                        this.OnPropertyChanging("Address");
                        this.address = value;
                        this.OnPropertyChanged("Address");
                    }
                }
            }


            private string title;

            [System.Xml.Serialization.XmlAttribute("title")]
            public string Title
            {
                get { return this.title; }
                set
                {
                    if ((value != this.title))
                    {
                        this.OnPropertyChanging("Title");
                        this.title = value;
                        this.OnPropertyChanged("Title");
                    }
                }
            }

            private string description;

            [System.Xml.Serialization.XmlAttribute("description")]
            public string Description
            {
                get { return this.description; }
                set
                {
                    if ((value != this.description))
                    {
                        this.OnPropertyChanging("Description");
                        this.description = value;
                        this.OnPropertyChanged("Description");
                    }
                }
            }
        }
    }
}
