/*
 * Ties a library to one typed collection, AllResources, which also acts as the inherited
 * DefaultContainer, so list, query and address calls from Library go through it. The collection is
 * bound to this library's controller when it is replaced or the controller changes. UpdateFrom
 * takes over another library's collection, shared or cloned, while keeping the current query.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Model
{
    public abstract class Library<TCollection> : Library, IResourceContainer
        where TCollection : IResourceContainer
    {
        private TCollection allResources;
        private List<View> views;

        protected Library()
            : base()
        {
        }

        #region Utility Methods

        /// <summary>
        /// The base handling runs first; only an AllResources notification adds a rebind.
        /// </summary>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case "AllResources":
                    this.OnAllResourcesChanged();
                    break;
            }
        }

        protected override void OnControllerChanged(object sender, EventArgs e)
        {
            base.OnControllerChanged(sender, e);

            // Without a controller there is nothing to bind to, so binding waits until one is set.
            if (this.Controller == null)
                return;

            this.BindAllResources();
        }


        #endregion

        /// <summary>
        /// True once any collection is assigned, even one holding no items.
        /// </summary>
        public bool HasItems()
        {
            return this.DefaultContainer != null;
        }

        #region IResource Members



        public bool CanCreate()
        {
            return false;
        }

        public bool CanCreate(Type type)
        {
            return false;
        }

        [XmlIgnoreAttribute()]
        public override bool CanModify
        {
            get { return false; }
        }

        public Resource Create()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public Resource Create(Type type)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns the collection type itself, not the type of the items it holds.
        /// </summary>
        public Type ResourceType
        {
            get { return typeof(TCollection); }
        }

        public void Remove(object item)
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Always one, however many items AllResources contains.
        /// </summary>
        public int GetCount()
        {
            return 1;
        }

        #endregion

        #region Properties

        [XmlElement("allitems")]
        public TCollection AllResources
        {
            get { return this.allResources; }
            // Both notifications are raised on every assignment, even when the same collection is
            // assigned again.
            set
            {
                this.OnPropertyChanging("AllResources");
                this.allResources = value;
                this.OnPropertyChanged("AllResources");
            }
        }

        private void OnAllResourcesChanged()
        {
            this.BindAllResources();
        }

        [XmlElement("view")]
        public List<View> Views
        {
            get { return this.views; }
            set
            {
                // Notifications fire only when a different list instance is assigned; changing the
                // current list's contents raises nothing here.
                if (value != this.views)
                {
                    this.OnPropertyChanging("Views");
                    this.views = value;
                    this.OnPropertyChanged("Views");
                }
            }
        }

        #endregion

        #region Utility Methods

        private void BindAllResources()
        {
            // A null collection is skipped, so BindToMyController is never called with null from
            // here.
            if (this.AllResources != null)
                this.BindToMyController(this.AllResources);
        }

        [XmlIgnoreAttribute()]
        public override string DisplayName
        {
            get
            {
                // DefaultContainer returns AllResources, so this is the same check. A titled query
                // on a view collection wins, then Name; with no collection the base name is used.
                if (this.DefaultContainer != null)
                {
                    var item = this.AllResources as IResourceContainerView;

                    if (item != null && item.Query != null && item.Query.Title != null)
                        return item.Query.Title;
                    return this.Name;
                }

                return base.DisplayName;
            }
        }


        [XmlIgnoreAttribute()]
        public override IResourceContainer DefaultContainer
        {
            get { return this.AllResources; }
            // The cast requires a TCollection, so any other container type throws
            // InvalidCastException. Library.CreateCopy assigns its copied container through this
            // setter.
            set { this.AllResources = (TCollection)value; }
        }


        /// <summary>
        /// Performs a deep update of the specified result.
        /// </summary>
        /// <param name="result">The result to update from.</param>
        public override void UpdateFrom(object result)
        {
            this.UpdateFrom(result, false);
        }

        public void UpdateFrom(object result, bool clone)
        {
            base.UpdateFrom(result);

            Library<TCollection> library = result as Library<TCollection>;
            if (library == null)
                return;

            // The query is read from the collection about to be replaced, so this library's view
            // settings survive the swap.
            MirUriQueryBuilder query = null;
            var qba = this.AllResources as IResourceContainerView;
            if (qba != null)
                query = qba.Query;
            
            // Cloning calls Clone on the source's collection, so the source must have one.
            // Otherwise both libraries share one collection instance.
            if (clone)
                this.AllResources = (TCollection)library.AllResources.Clone();
            else
                this.AllResources = library.AllResources;

            {
                var viewit = this.AllResources as IResourceContainerView;
                // Restored only when the new collection is a view and the old one had a query;
                // otherwise the incoming query stays.
                if (viewit != null && query != null)
                    viewit.Query = query;

                Resource resource = this.AllResources as Resource;
                if (resource != null)
                {
                    // An existing owner is kept; only an unowned collection is attached to this
                    // library.
                    if (resource.Container == null)
                        resource.Container = this;
                }
            }

            this.BindToMyController(this.AllResources);
        }


        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Quarizo.Model.Library<TCollection>"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Quarizo.Model.Library<TCollection>"/>.</returns>
        public override string ToString()
        {
            // The type name followed by the address in brackets, for example "SearchFolderLibrary
            // [x]" for an address of x.
            return string.Format("{0} [{1}]", this.GetType().Name, this.Address);
        }
        #endregion
    }
}
