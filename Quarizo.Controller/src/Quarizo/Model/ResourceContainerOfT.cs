/*
 * Keeps a local binding list of T resources, fills or merges it from an Atom feed, and keeps it in
 * step with collaboration notifications from the controller. Controller change events move the
 * ResourceChanged subscription to the current controller and hand that controller to the resource
 * builder, and setting Controller rebinds the loaded items. SyncFromFeed either rebuilds the list
 * or merges it by self-link address, then caches the feed for GetCachedInstance. A count of -1
 * means unknown and is recomputed from the loaded items on the next read. The add and remove
 * methods set it back to -1.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Quarizo.Web.Atom;
using System.Xml;



namespace Quarizo.Model
{	
	#region class ResourceContainer
	/// <summary>
	/// TCollection is created with new() whenever the item list is first needed, and it must be
	/// able to locate items by address for the notification and merge paths.
	/// </summary>
	public class ResourceContainer<T, TCollection> : ResourceContainer, IInstanceCache<Feed>
			where T: Resource, new()
			where TCollection: IBindingList, IResourceBindingList, new()
	{	
		public static int RCCount = 0;
		int rcCount = RCCount++;
		
		public static bool IgnoreBadLinks = true;
		Feed cachedFeed;
		object feedSyncLock = new object();

		#region ResourceContainer

		public ResourceContainer() {
			// ControllerChanging detaches the handler from the current controller and
			// ControllerChanged attaches it to the new one, so only the current controller drives
			// this container.
			ControllerChanging += new EventHandler(ResourceContainer_ControllerChanging);
			ControllerChanged += new EventHandler(ResourceContainer_ControllerChanged);
			ResourceBuilder = new ResourceBuilder();
		}

		[XmlIgnore]
		public ResourceBuilder ResourceBuilder { get; set; }
		
		void Controller_ResourceChanged(object sender, CollaborationEventArgs e)
		{
			// Until items are loaded there is nothing to patch, so every notification is ignored.
			if(items == null) return;
			switch(e.Notification)
			{
				// Deleted and Stale carry the item's own href: Deleted drops the item locally, and
				// Stale only resets it so bound views re-read it.
				case Notification.Deleted:
					RemoveByAddress(e.Href); 
					break;
				case Notification.Stale:
					ResetByAddress(e.Href);
					break;
				// A new resource triggers a full async reload only when this container sits in a
				// Library and can create that resource's type; otherwise it is ignored.
				case Notification.New:
					Library lib = Container as Library;
					if (lib != null)
					{
						ResourceCollaborationEventArgs rce = e as ResourceCollaborationEventArgs;
						if (rce != null && rce.Resource != null)
						{
							if (CanCreate(rce.Resource.GetType()))
							{
								UpdateAsync();
							}
						}
					}
					break;
				// For Removed, Href must be this container's address, and the resource's own
				// address picks the item, matched through FindByAddressToRemove.
				case Notification.Removed:
					ResourceCollaborationEventArgs args = e as ResourceCollaborationEventArgs;
					if( args != null && args.Href == Address )
					{
						RemoveByAddressToRemove(args.Resource.Address);
					}
					break;
				// Added and Reset do not insert anything locally; when the href is this
				// container's address, they reload asynchronously.
				case Notification.Added:
					ResourceCollaborationEventArgs ea = e as ResourceCollaborationEventArgs;
					if(ea != null && ea.Href == Address)
					{
						UpdateAsync();
					}
					break;
				case Notification.Reset:
					if (Address == e.Href) UpdateAsync();
					break;
			}
		}

		void ResourceContainer_ControllerChanging(object sender, EventArgs e)
		{
			// Delegates compare equal by target and method, so this new delegate removes the
			// earlier subscription.
			if (Controller != null)
				Controller.ResourceChanged -= new EventHandler<CollaborationEventArgs>(Controller_ResourceChanged);
		}

		void ResourceContainer_ControllerChanged(object sender, EventArgs e)
		{
			ResourceBuilder.Controller = Controller;
			if (Controller != null)
				Controller.ResourceChanged += new EventHandler<CollaborationEventArgs>(Controller_ResourceChanged);
		}
		public void Reset()
		{
			items.ResetBindings();
		}

		public void ResetByAddress(string href)
		{
			// An unknown href, or a list that is not loaded, gives -1 because errors are
			// suppressed, and the call does nothing.
			int index = FindByAddress(href, false);
			if(index < 0) return;
			items.ResetItem(index);
		}
		
		public int FindByAddressToRemove(string href, bool throwOnError)
		{
			// Any failure, including a list that is not loaded, becomes -1 unless throwOnError
			// asks for the exception to propagate.
			try 
			{
				if(items == null) throw new ArgumentNullException("this.items");
				return items.FindByAddressToRemove(href);
			} 
			catch(Exception) 
			{
				if(throwOnError) throw;
				return -1;
			}
		}
		
		public int FindByAddress(string href, bool throwOnError)
		{
			try 
			{
				if(items == null) throw new ArgumentNullException("this.items");
				return items.FindByAddress(href);
			} 
			catch(Exception) 
			{
				if(throwOnError) throw;
				return -1;
			}
		}
		
		public void RemoveByAddressToRemove(string href)
		{
			// Unlike the Find methods, this throws when items are not loaded, while an unknown
			// href is a silent no-op.
			if(items == null) throw new ArgumentNullException("this.items");
			int index = FindByAddressToRemove(href,false);
			if(index < 0) return;
			items.RemoveAt(index);
			// The count becomes unknown, so the next Count read recounts the loaded list.
			count = -1;
		}
		public void RemoveByAddress(string href)
		{
			if(items == null) throw new ArgumentNullException("this.items");
			int index = FindByAddress(href,false);
			if(index < 0) return;
			items.RemoveAt(index);
			count = -1;
		}

		public override Type ResourceType { get { return typeof(T); } }

		#endregion ResourceContainer
				
		#region Display Name

		string feedTitle = null;
		public override string DisplayName
		{
			get
			{
				// Once a feed has been synced, its title replaces the base display name.
				if(feedTitle != null) return feedTitle;
				return base.DisplayName;
			}
		}
		
		#endregion Display Name

		#region Updating


		protected void SyncFromFeed(TCollection list, Feed feed)
		{
			if (feed == null) throw new ArgumentNullException("feed");
			// feedSyncLock keeps concurrent syncs from interleaving their title, ETag and list
			// changes.
			lock (feedSyncLock)
			{
				feedTitle = feed.TitleText;
				LastModified = feed.LastModified;
				ETag = feed.ETag;
				switch (FeedSyncStrategy)
				{
					// Replace clears the list and builds one resource per entry, muting change
					// events when the list is a BindingList<T>. A single ResetBindings then
					// reloads the bound views, so a feed of 3 entries leaves exactly 3 freshly
					// built items.
					case SyncStrategy.Replace:
						lock (list.SyncRoot)
						{
							BindingList<T> bl = list as BindingList<T>;
							if (bl != null)
								bl.RaiseListChangedEvents = false;
							list.Clear();
							foreach (Entry entry in feed.Entries)
							{
								T resource = ResourceBuilder.BuildResource<T>(entry, feed);
								list.Add(resource);
							}
							if (bl != null)
								bl.RaiseListChangedEvents = true;
						}
						list.ResetBindings();
						break;

					// rem starts as a copy of the whole list, and each feed href is taken out of
					// it, so whatever remains is absent from the feed. For example, with list A,B
					// and feed B,C, B is reset, A is removed and C is built and added.
					case SyncStrategy.MergeAll:
						List<T> toAdd = new List<T>();
						List<int> toUpdate = new List<int>();
						IEnumerable<T> toRemove = (IEnumerable<T>)list;

						List<T> rem = new List<T>(toRemove);
						foreach (Entry entry in feed.Entries)
						{
							string href = entry.SelfLinkHref;

							// Entries without a self link can be neither matched nor added, so
							// they are skipped.
							if (href == null)
							{
								continue;
							}

							int index = list.FindByAddress(href);
							if (index > -1)
							{
								// Existing resource
								toUpdate.Add(index);
							}
							else
							{
								// New resource
								T resource = ResourceBuilder.BuildResource<T>(entry, feed);
								toAdd.Add(resource);
							}
							int removeCount = rem.RemoveAll(item =>
								(item.Address != null) && (item.Address == href));
						}
						// Do final merge -- update existing
						foreach (int oneToUpdate in toUpdate)
						{
							// Matched items are only reset by index, and the entry's data is not
							// copied into them here.
							list.ResetItem(oneToUpdate);
						}

						// Do final merge -- remove stale
						foreach (T stale in rem)
						{							
							// Stale items are removed before new ones are appended.
							list.Remove(stale);                            
						}
						
						// Do final merge -- add new
						foreach (T added in toAdd)
						{							
							list.Add(added);
							
						}
						break;
				}
			}
			// Set after the lock is released, so CachedFeedChanging and CachedFeedChanged handlers
			// run outside feedSyncLock.
			CachedFeed = feed;
		}

		#endregion Updating

		#region Collection Base

		public override void Remove(object item)
		{
			// When items are not loaded, an Update(false) is tried first. If the list is still
			// null afterwards, nothing is removed.
			if (items == null)
			{
				//not resolved
				Update(false);
			}
			if (items != null)
			{
				// The cast to T throws InvalidCastException for an item of another type.
				int index = Items.IndexOf((T)item);
				if (index >= 0 && index < Items.Count)
				{
					Resource listResource = (Resource)Items[index];
					items.RemoveAt(index);
					count = -1;
					listResource.RemoveFromContainer();
				}
			}
		}

		
	
	public IEnumerable<T> EnumerateAll(Predicate<T> match)
	{
		// Matches are yielded lazily, and a null list yields nothing. FindAll copies the matches
		// into a new list.
		var tcoll = Items;
		if(tcoll != null) {
                foreach (T thisIter in tcoll)
                {
                    if (match(thisIter))
                    {
                        yield return thisIter;
                    }
                }
            }
        }
        public virtual List<T> FindAll(Predicate<T> match) {
			return new List<T>(EnumerateAll(match));
		}

        #endregion Collection Base

        #region Control property

        [Browsable(false)]
        public override IRestController Controller 
        {
            set
            {
                base.Controller = value;
				// Only items already loaded are rebound here; later items are bound as
				// InternalAddItem or AddLocal adds them.
				if (items != null)
				{
					foreach (object item in items)
					{
						BindToMyController(item);
					}
				}
            }
        }

        #endregion Control property
        
		#region Counting and collection checks

		public override int GetCount()
		{
			return Count;
		}
		
		private int count = -1;
		[XmlAttribute("count")]
		[ReadOnly(true)]
		public int Count
		{
			get
			{
				// -1 means unknown; the first read with loaded items fixes the value, and it is
				// reset when items are added or removed.
				if(count == -1)
					if(items != null)
						count = items.Count;
				return count;
			}
			set
			{
				// Setting the count directly, for example from the "count" XML attribute, makes it
				// known before any items load.
				count = value;
			}
		}
		public virtual T Insert(T value)
		{
			// The controller creates the resource at this container's address, and the returned
			// instance, not the argument, is stored locally.
			if(Controller == null)
				throw new ArgumentNullException("RestController");
			T result = (T)Controller.Create(Address, value);
			Items.Add(result);
			count = -1;
			return result;
		}
		public virtual void CheckAdd(T value)
		{
			// Only fresh resources, with neither an address nor a controller, may be added.
			bool flag = value.Address == null;
			if (!flag)
			{
				throw new ArgumentException("Cannot add a value which already has an Address");
			}
			flag = value.Controller == null;
			if (!flag)
			{
				throw new ArgumentException("Cannot add a value which already has a RestController");
			}

		}

		public virtual void Add(T value)
		{
			if(Controller == null)
				throw new ArgumentNullException("RestController");

			CheckAdd(value);

			// The value is attached to the local list before Commit is called on it.
			InternalAddItem(value);
			value.Commit();
		}
		
		public override bool HasItems()
		{
			// A known count wins over the loaded list, so a count of 5 read from XML answers true
			// before any items exist.
			if (count > -1) return count > 0;
			if (items == null) return false;
			return items.Count > 0;
		}

		#endregion Counting and collection checks

        #region CachedFeed

        [XmlIgnore]
        public Feed CachedFeed {
            get { return cachedFeed; }
            set {
                // Changing fires before the field is set and Changed fires after it, both on the
                // caller's thread.
                OnCachedFeedChanging();
                cachedFeed = value;
                OnCachedFeedChanged();
            }
        }

        public event EventHandler CachedFeedChanged;

        protected virtual void OnCachedFeedChanged() {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null invocation.
            EventHandler handler = CachedFeedChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public event EventHandler CachedFeedChanging;

        protected virtual void OnCachedFeedChanging() {
            EventHandler handler = CachedFeedChanging;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
		
		#endregion

		#region Updates

		public void UpdateFrom(object result, bool clone)
		{
			// The base update runs first. A container source then supplies its count, items and
			// Container, and a Feed source is synced into the item list.
			base.UpdateFrom(result);
            {
                ResourceContainer<T, TCollection> c = result as ResourceContainer<T, TCollection>;
                if (c != null)
                {
                    count = c.count;
                    if (clone) {
                        if (c.items != null) {
                        // A clone gets a new collection holding the same item references, so later
                        // adds or removes on one list don't affect the other.
                        items = new TCollection();
                        foreach (T item in c.items)
                            items.Add(item);
                    }
                        else {
                            items = default(TCollection);
                        }
                    }
                    else {
                        items = c.items;
                    }
                    Container = c.Container;
                }
            }
            {
                Feed fe = result as Feed;
                if (fe != null) {
                    // Updated must be set on the feed, because reading .Value of an empty nullable
                    // throws InvalidOperationException.
                    Updated = fe.Updated.Value;
                    if (items == null)
                        items = new TCollection();
                    SyncFromFeed(Items, fe);
                    // The sync may have changed the list size, so the count is made unknown again.
                    count = -1;
                }
            }
		}
		
		public override void UpdateFrom(object result)
		{
			UpdateFrom(result, false);
		}
		#endregion Updates
		
		#region Item Addition to Collections
		
		protected virtual void InternalAddItem(T obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");
			// The item is bound and pointed at this container before it is appended, and the list
			// is created on first use.
			BindToMyController(obj);
			obj.Container = this;
			if (items == null)
				items = new TCollection();
			items.Add(obj);
			count = -1;
        }
        #endregion

        #region Container accessors
		[XmlIgnore]
		[Browsable(false)]
		public virtual TCollection Items 
		{
			get { return items; }
			set { items = value; }
		}
		private TCollection items;
		#endregion Container accessors

		#region Named Collection Accessors

		public new Tnamed GetByDistinguishedName<Tnamed>(string dn)
			where Tnamed : NamedResource 
		{ 
			return GetByDistinguishedName<Tnamed>(dn, 0); 
		}
		
		public new Tnamed GetByDistinguishedName<Tnamed>(string dn, int index)
			where Tnamed : NamedResource	
		{
			// Only NamedResource items whose Name equals dn under ordinal comparison are
			// collected. index then selects among them, so with no match and index 0 an
			// ArgumentOutOfRangeException is thrown.
			List<NamedResource> list = new List<NamedResource>(FindByDistinguishedName(dn));
			
			// A match of a different NamedResource type throws InvalidCastException here.
			return (Tnamed)list[index];
		}
		
		public IEnumerable<NamedResource> FindByDistinguishedName(string dn)
		{
			foreach(T item in Items)
			{
				NamedResource nr = item as NamedResource;
				if(nr != null)
				{
					if(string.Equals(nr.Name, dn))
						yield return nr;
				}
			}
		}

		#endregion Named Collection Accessors
		
		public override bool NeverCache
		{
			get { return false; }
		}
		
		#region GetList

		public override System.Collections.IList GetList()
		{
			// The live collection is returned rather than a copy, so data binding sees later
			// changes.
			return Items;
		}

		#endregion GetList

		#region Factory

		/// <summary>
		/// Creates a default instance of the contained type and returns it.
		/// </summary>
		public virtual T CreateDefault()
		{
			return (T)Create(typeof(T));
		}

		/// <summary>
		/// This method adds an object to the local collection, and sets the container
		/// to the current object.
		/// This is different then Add in that it doesn't add it to the remote collection.
		/// </summary>
		public virtual T AddLocal(T value)
		{
			// Unlike Add, this accepts any non-null value, overwrites its Container and
			// Controller, and never calls Commit.
			if(Controller == null)
				throw new ArgumentNullException("RestController");
			if(value == null)
				throw new ArgumentNullException("Cannot create from a null value");
			value.Container = this;
			value.Controller = Controller;
			if (items == null)
				items = new TCollection();
			items.Add(value);
			count = -1;
			return value;
		}

		#endregion Factory

        #region IContainable Members

        [Browsable(false)]
        public new bool HasContentChildren
        {
            get {
                // Containers report no content children even when GetContentChildren would return
                // items.
                return false;
            }
        }

        [Browsable(false)]
        public new bool IsContentable
        {
            get { return true; }
        }

        public new IList<IDisplayable> GetContentChildren()
        {
            var il = new List<IDisplayable>();

            // Items that do not implement IDisplayable are skipped.
            foreach (var i in GetList())
            {
                if (i is IDisplayable)
                    il.Add((IDisplayable)i);
            }

            return il;
        }

        #endregion


		#region IInstanceCache<Feed> Members

        public Feed GetCachedInstance()
        {
            return CachedFeed;
        }

        #endregion
    }

    #endregion class ResourceContainer

    /// <summary>
    /// Fixes the collection type to IdentityBindingList&lt;T&gt;. ToString gives, for T = Document,
    /// "Document Container [" + Address + "]".
    /// </summary>
    public class ResourceContainer<T> : ResourceContainer<T, IdentityBindingList<T>>
        where T : Resource, new()
    {               
        public override string ToString()
        {
            var t = typeof(T);
            return string.Format("{0} Container [{1}]", t.Name, Address);
        }
    }

}
