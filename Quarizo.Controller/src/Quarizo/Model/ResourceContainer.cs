/*
 * Defines the abstract base for resources that hold other resources of a single item type
 * (`ResourceType`). Subclasses supply the list, the count and removal, while this base builds new
 * items through `Create`. `Create` checks the requested type against `ResourceType`, then hands
 * the new item this container, its controller, a MIME type and the New collaboration state. When
 * no MIME type is set, the container reports the Atom feed type. A static lookup scans
 * `KnownTypes` for a container subclass whose item type matches a requested type.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;

namespace Quarizo.Model
{
    public abstract class ResourceContainer
        :
            Resource,
            IResourceContainer
    {
        public enum SyncStrategy
        {
            Replace=0,
            MergeAll=1,
        };
        /// <summary>
        /// Read only when a container is constructed, so changing it affects containers created
        /// afterwards, not existing ones.
        /// </summary>
        static public SyncStrategy DefaultFeedSyncStrategy = SyncStrategy.MergeAll;

        SyncStrategy feedSyncStrategy=DefaultFeedSyncStrategy;

        protected ResourceContainer() { }


        public abstract System.Collections.IList GetList();
        [Browsable(false)]
        public virtual bool ContainsListCollection
        {
            get { return false; }
        }

        public abstract System.Type ResourceType          /* IResourceContainer */
        {
            get;
        }

        public abstract int GetCount();
        public abstract void Remove(object item);
        public virtual bool HasItems()
        {
            int count = GetCount();
            return count > 0;
        }


        public virtual bool CanCreate() 
        { 
            return true;
        }
        public override string MimeType
        {
            get
            {
                // A container with no explicit MIME type is served as an Atom feed.
                if (null == base.MimeType)
                    return DataFormat.GetMimeType(typeof(Quarizo.Web.Atom.Feed));
                return base.MimeType;
            }
            set
            {
                base.MimeType = value;
            }
        }
        public virtual bool CanCreate(Type type) 
        {
            // Accepts the exact item type or any subclass. For example, if `ResourceType` were
            // `NamedResource`, `SearchFolder` would pass because it derives from it. A null `type`
            // is rejected earlier in `Create`.
            return type.Equals(ResourceType) 
                || type.IsSubclassOf(ResourceType);
        }
        public virtual Resource Create() 
        {
            return Create(ResourceType);
        }
        public virtual Resource Create(Type type)
        {
            if (null == type) throw new ArgumentNullException("type");
            if (!CanCreate(type)) throw new ArgumentException(
                    string.Format("Cannot create Resource of type {0}", type));

            // Requires a public parameterless constructor on `type`.
            Resource resource = (Resource) Activator.CreateInstance(type);
            resource.Container = this;  // Needed to BindToMyController or explicitly call .Controller = x
            resource.Controller = this.Controller;
            // Overwrites any MIME type the constructor set with the one registered for `type`.
            resource.MimeType = DataFormat.GetMimeType(type);
            resource.SetCollaborationState(CollaborationState.New);
            return resource; 
        }

        [XmlIgnore]
        public override bool CanModify
        {
            get { return false; }
        }

        [XmlIgnore]
        public virtual SyncStrategy FeedSyncStrategy                    /* IResourceContainer */
        {
            get
            {
                return feedSyncStrategy;
            }
            set
            {
                feedSyncStrategy = value;
            }
        }


        /// <summary>
        /// Instantiates every `ResourceContainer` subclass in `KnownTypes` through its
        /// parameterless constructor and returns the first whose `ResourceType` equals
        /// `resourceTypes[0]`. Only that first element is compared, so at least one type must be
        /// passed. It returns null when nothing matches.
        /// </summary>
        public static ResourceContainer GetResourceContainerForTypes(params Type[] resourceTypes)
        {
            foreach (Type t in KnownTypes)
            {
                if (!t.IsSubclassOf(typeof(ResourceContainer)))
                    continue;
                ResourceContainer rc = (ResourceContainer)Activator.CreateInstance(t);
                if (!resourceTypes[0].Equals(rc.ResourceType))
                    continue;
                return rc;
            }
            return null;
        }
    }
}
