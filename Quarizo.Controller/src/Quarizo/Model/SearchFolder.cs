/*
 * Models a saved search: query text, a temporary flag, an optional root resource and a
 * `SearchResultContainer` holding the hits. The results are exposed in several forms: as
 * displayable children, as an `IListSource` list, as the default container, and as an extra unit
 * of collaboration and async updatable after the base ones. Assigning `Controller` pushes it to
 * any current results. `UpdateFrom` copies the results, root, flag and query from another search
 * folder. Assigning `Results` is bracketed by `ResultsChanging` and `ResultsChanged`, so listeners
 * can detach from the old container and attach to the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [ DisplayAttribute( Context="reference", SingularNoun = "search folder (shortcut)", ImageKey = "searchfolder-ref") ]
    [ DisplayAttribute( Context = "dirtyreference", SingularNoun = "search folder (shortcut, needs refreshing)", ImageKey = "searchfolder-dirtyref") ]
    [ DataFormatAttribute( VendorScopedSubType = "searchfolder" ) ]
    [ DisplayAttribute( Context = "dirty", SingularNoun = "search folder (needs refreshing)", ImageKey = "searchfolder-dirty" ) ]
    [ DisplayAttribute(SingularNoun="search", ImageKey="searchfolder")]
    [Serializable]
    [XmlRoot("resource")]
    public class SearchFolder
        :
            NamedResource,
            ISearchFolder
    {
        string query;

        bool isTemporary = false;
        Resource searchRoot;
        SearchResultContainer results;

        public SearchFolder() { }

        /// <summary>
        /// Builds a short quoted label from the query, falling back to "Search" for a null folder
        /// or any exception. A null query gives a pair of empty quotes. A 30-character query keeps
        /// its first 25 characters plus "..." inside quotes.
        /// </summary>
        public static object GetDescription(SearchFolder search)
        {
            string description = "Search";
            try
            {
                if (null == search) return description;
                int CharLimit = 25;
                string query = (null == search.Query) ? string.Empty : search.Query;
                if (query.Length > CharLimit)
                    query = query.Substring(0, CharLimit) + "...";
                
                description = string.Format("\"{0}\"", query);
            }
            catch (System.Exception) { }
            return description;
        }

        public SearchFolder(string dn, string query)
        {
            Name = dn;
            Query = query;
            
        }

        [XmlIgnore]
        protected override bool CanCommitCollabCheck
        {
            get
            {
                // Temporary searches may be committed even when the base check would refuse.
                return base.CanCommitCollabCheck || IsTemporary;
            }
        }

        /// <summary>
        /// Returns the base units of collaboration followed by the SearchResultContainer
        /// </summary>
        public override IEnumerable<IUnitOfCollab> EnumUnitsOfCollaboration()
        {
            foreach (IUnitOfCollab unit in base.EnumUnitsOfCollaboration())
            {
                yield return unit;
            }
            // The results container is yielded as is, after every base unit.
            yield return Results;
        }
        public override IEnumerable<IUpdatableAsync> EnumUpdatableAsyncs()
        {
            foreach (var v in base.EnumUpdatableAsyncs())
            {
                yield return v;
            }
            yield return Results;
        }

        [Browsable(false)]
        [XmlIgnore]
        public override IRestController Controller
        {
            get
            {
                return base.Controller;
            }
            set
            {
                // Results already attached are kept on the same controller as the folder. Results
                // assigned later through `Results` are not bound here; `UpdateFrom` binds them
                // separately.
                base.Controller = value;
                if (null != results)
                    results.Controller = Controller;
            }
        }

        public override string DisplayName
        {
            get
            {
                return base.DisplayName;
            }
        }
        #region IDisplayable Members
        [XmlIgnore]
        [Browsable(false)]
        public bool DisplayChildren
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool HasChildren
        {
            get
            {
                // Builds the whole child list on each call just to count it.
                return GetChildren().Count > 0;
            }
        }

        public IList<IDisplayable> GetChildren()
        {
            IList<IDisplayable> childrenList = new List<IDisplayable>();
            // GetList returns null while no result container is set, which yields no children.
            IList resourceList = GetList();
            if (resourceList == null)
                return new IDisplayable[0];
            // Each entry is cast to `NamedResource`, so any other item type raises
            // `InvalidCastException`. Null entries are skipped.
            foreach (NamedResource item in resourceList)
            {
                IDisplayable resource = item;
                if (resource != null)
                    childrenList.Add(resource);
            }
            return childrenList;
        }

        #endregion
        #region IContentable Members
        [Browsable(false)]
        [XmlIgnore]
        public bool IsContentable
        {
            get
            {
                return true;
            }
        }

        [XmlIgnore]
        [Browsable(false)]        
        public bool HasContentChildren
        {
            get
            {
                return HasChildren;
            }
        }

        public IList<IDisplayable> GetContentChildren()
        {
            return GetChildren();
        }
        #endregion
        [XmlElement("query")]
        [Category("Search Folder")]
        [DisplayAttribute( SingularNoun = "Query", Priority = 2 )]
        public string Query
        {
            get
            {
                return query;
            }
            set
            {
                // The change events fire only when the text actually differs.
                if (value != query)
                {
                    OnPropertyChanging("Query");
                    query = value;
                    OnPropertyChanged("Query");
                }
            }
        }

        [XmlElement("istemporary")]
        [Browsable(false)]
        public bool IsTemporary
        {
            get
            {
                return isTemporary;
            }
            set
            {
                if (value != isTemporary)
                {
                    OnPropertyChanging("IsTemporary");
                    isTemporary = value;
                    OnPropertyChanged("IsTemporary");
                }
            }
        }

        [XmlElement("limit")]
        [Browsable(false)]
        public Resource SearchRoot
        {
            get
            {
                return searchRoot;
            }
            // Plain assignment with no change notification, unlike `Query` and `IsTemporary`.
            set
            {
                searchRoot = value;
            }
        }

        [XmlElement("results")]
        [Browsable(false)]
        public SearchResultContainer Results
        {
            get
            {
                return results;
            }
            set
            {
                // Both events fire on every assignment, even when the same container is assigned
                // again.
                OnResultsChanging();
                results = value;                
                OnResultsChanged();
            }
        }        

        public event EventHandler ResultsChanged;
        protected virtual void OnResultsChanged()
        {
            EventHandler handler = ResultsChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }


        public event EventHandler ResultsChanging;
        protected virtual void OnResultsChanging()
        {
            EventHandler handler = ResultsChanging;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public override void UpdateFrom(object result)
        {
            // The base state is copied first. A source that is not a `SearchFolder` stops after
            // that.
            base.UpdateFrom(result);
            SearchFolder searchfolder = result as SearchFolder;

            if (null == searchfolder)
                return;
            
            // Goes through the property so the results events fire, then binds the new container
            // to this folder's controller.
            Results = searchfolder.results;
            BindToMyController(results);
            
            // The root is copied by reference without notification. `IsTemporary` and `Query` use
            // their setters, so they notify only if changed.
            searchRoot = searchfolder.searchRoot;
            IsTemporary = searchfolder.IsTemporary;
            Query = searchfolder.Query;

        }
        public override void UpdateAsync(bool readThrough)
        {
            base.UpdateAsync(readThrough);
        }

        [Browsable(false)]
        public bool ContainsListCollection
        {
            get { return false; }
        }

        // IListSource member
        public IList GetList()
        {
            // Returns null rather than an empty list when no results container is set.
            // `GetChildren` relies on that to report no children.
            if (null == Results)
                return null;
            return Results.GetList();
        }

        #region IProvideDefaultContainer Members

        public IResourceContainer DefaultContainer
        {
            // May be null until results are assigned.
            get { return Results; }
        }

        #endregion
    }
}
