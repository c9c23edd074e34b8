/*
 * Models a REST-backed resource that tracks its own collaboration state and moves its data to and
 * from a remote controller through the nested command classes. Update, Commit, Delete and
 * CheckAsync, and their asynchronous forms, each build an UpdateCommand, CommitCommand,
 * DeleteCommand or CheckFreshnessCommand, add this resource as input, and either Run it or
 * StartRun it. The asynchronous forms, and Delete, turn the command's RunCompleted into
 * UpdateCompleted, CommitCompleted, DeleteCompleted or CheckCompleted. The commands step the
 * resource through SetCollaborationState, for example Updating then UpToDate, which rejects any
 * transition its table forbids. Server-side changes arrive through a subscription to
 * Controller.ResourceChanged that the Controller setter moves from one controller to the next.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;

using Quarizo.Commands;
using Quarizo.Core;
using Quarizo.Web.Atom;

namespace Quarizo.Model
{
    /// <summary>Resource Base Class</summary>
    [Serializable]
    [XmlRoot("resource")]
    public class Resource : Identity, IFullAddressProvider, IDisplayable, IUpdatable, IAttributed
                          , IUnitOfCollab, IUpdatableAsync, IDeletableAsync, ILocallyModifiable
                          , ICheckableAsync, IUnitOfCollaborationProvider, IRestControllerBound
                          , IResourceContainerBound, IRestResource, IAddressable, IRelation
                          , ITimeStamped, IMimeTyped, ICopyable, IPropertyFieldProvider
                          , IRemoteCachable, ICloneable
                          , ICommitable, ICommitableAsync
                          , IUpdatableAsyncProvider
    {
        object stateMutex = new object();

        public Resource()
        {
            // The constructor subscribes the instance to its own events, so every later setter
            // call runs these handlers, including calls made by XmlSerializer while reading.
            // Address changes can reset the collaboration state, Controller changes move the
            // ResourceChanged subscription, MimeType changes recompute DisplayFormat, and Related
            // changes move the ListChanged subscription to the new list.
            AddressChanged += new EventHandler( Resource_AddressChanged );

            ControllerChanging += new EventHandler( Resource_ControllerChanging );
            // The handler is the two-argument OnControllerChanged overload, which does the
            // subscribing; the parameterless OnControllerChanged is the method that raises
            // ControllerChanged in the first place.
            ControllerChanged += new EventHandler( OnControllerChanged );

            MimeTypeChanged += new EventHandler( Resource_MimeTypeChanged );
            RelatedChanging += new EventHandler( Resource_RelatedChanging );
            RelatedChanged += new EventHandler( Resource_RelatedChanged );

            PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Empty hook that receives every PropertyChanged raised on this instance, including those
        /// from the Created, Updated, Author, Updater and CollaborationState setters; subclasses
        /// override it to react to particular property names.
        /// </summary>
        protected virtual void OnPropertyChanged( object sender, PropertyChangedEventArgs e )
        {
        }

        [XmlIgnore]
        public VirtualPropertyCollection VirtualProperties
        {
            get { return virtualProperties; }
            // The protected setter raises VirtualPropertiesChanging before the swap and
            // VirtualPropertiesChanged after it, even when the same collection is assigned again.
            protected set { OnVirtualPropertiesChanging(); virtualProperties = value; OnVirtualPropertiesChanged(); }
        }

        public event EventHandler VirtualPropertiesChanged;

        protected virtual void OnVirtualPropertiesChanged()
        {
            // The delegate is copied to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a null dereference; the
            // other event raisers below use the same pattern.
            EventHandler e = this.VirtualPropertiesChanged;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        public event EventHandler VirtualPropertiesChanging;

        protected virtual void OnVirtualPropertiesChanging()
        {
            EventHandler e = this.VirtualPropertiesChanging;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        /// <summary>returns a complex field wrapper around each of this class's properties</summary>
        /// <param name="context">determines which PropertyField.DisplayAttribute to load properties from</param>
        /// <returns>an array of ComplexPropertyField instances</returns>
        public virtual List<IComplexPropertyField> GetComplexPropertyFields( string context )
        {
            List<IComplexPropertyField> complexPropertyFields = new List<IComplexPropertyField>();

            // Reflection runs over GetType(), so a subclass gets its own properties as well as the
            // ones declared here. A property is kept only when its DisplayAttributesByContext has
            // an entry for exactly this context string; properties with no context map at all are
            // skipped. For example, "ContentView" can include Created, Updated, Author and
            // Updater, which carry DisplayAttributes with that Context.
            foreach ( PropertyField property in PropertyField.FromType( GetType() ) )
            {
                // This check ensures that only fields with a display attribute for this context (for example "ContentView") are included in that display, instead of all fields.
                if ( property.DisplayAttributesByContext == null || !property.DisplayAttributesByContext.ContainsKey( context ) )
                {
                    continue;
                }
                else
                {
                    IComplexPropertyField exportProperty = new ReflectivePropertyField( property, context );
                    // The field is stamped with the runtime type rather than typeof(Resource), so
                    // consumers see the concrete subclass that owns the property.
                    exportProperty.Type = GetType();
                    complexPropertyFields.Add( exportProperty );
                }
            }

            return complexPropertyFields;
        }

        void Resource_AddressChanged( object sender, EventArgs e )
        {
            // Clearing the address drops the resource to Unknown. SetCollaborationState accepts
            // that only from UpToDate, Dirty or Conflicted, and returns early when the state is
            // already Unknown. From New, Updating, Committing, Deleting or Deleted it throws
            // CollaborationChangeException, which then propagates out of whatever raised
            // AddressChanged.
            if ( string.IsNullOrEmpty( Address ) ) SetCollaborationState( CollaborationState.Unknown );
        }

        void Resource_RelatedChanging( object sender, EventArgs e )
        {
            // Runs while the outgoing list is still stored, so its ListChanged subscription can be
            // removed; Resource_RelatedChanged then hooks the incoming list, keeping one
            // subscription on the current list only.
            if ( Related == null ) return;
            related.ListChanged -= new ListChangedEventHandler( Related_ListChanged );
        }

        void Resource_RelatedChanged( object sender, EventArgs e )
        {
            if ( Related == null ) return;
            related.ListChanged += new ListChangedEventHandler( Related_ListChanged );
        }

        void Related_ListChanged( object sender, ListChangedEventArgs e )
        {
            // Edits inside the Related list are re-raised as RelatedChanged with the
            // ListChangedEventArgs passed through unchanged, so a listener tells a list edit from
            // a whole-list replacement by the type of the event arguments.
            OnRelatedChanged( e );
        }

        void Resource_MimeTypeChanged( object sender, EventArgs e )
        {
            // DisplayFormat follows MimeType: a null MimeType clears it and any other value is
            // mapped by DataFormat.FromMimeType. UpdateFrom writes both fields directly and so
            // does not pass through this mapping.
            if ( MimeType == null )
            {
                DisplayFormat = null;
            }
            else
                DisplayFormat = DataFormat.FromMimeType( MimeType );
        }

        [XmlArrayItem( "link" )]
        [XmlArray( "related" )]
        [Browsable( false )]
        public virtual LinkList Related
        {
            get { return related; }
            // Raises RelatedChanging, swaps the field and raises RelatedChanged on every
            // assignment, including assigning the same list again or null; the constructor-wired
            // handlers rely on this order to move the ListChanged subscription.
            set { OnRelatedChanging(); related = value; OnRelatedChanged(); }
        }

        public event EventHandler RelatedChanged;

        protected virtual void OnRelatedChanged()
        {
            // Whole-list replacement and in-list edits both surface through the same
            // RelatedChanged event; this overload uses EventArgs.Empty.
            OnRelatedChanged( EventArgs.Empty );
        }

        protected virtual void OnRelatedChanged( EventArgs e )
        {
            EventHandler evh = RelatedChanged;
            if ( evh != null )
                evh( this, e );
        }

        public event EventHandler RelatedChanging;

        protected virtual void OnRelatedChanging()
        {
            EventHandler evh = RelatedChanging;
            if ( evh != null )
                evh( this, EventArgs.Empty );
        }

        [DisplayAttribute( SingularNoun = "Created",
                           Hide = true )]
        [DisplayAttribute( Context = "ContentView", 
                           SingularNoun = "Created",
                           Priority = 5,
                           Weight = 1.0f )]
        [DisplayAttribute( SingularNoun = "Created", Priority = 5, Weight = 1.0f )]
        [ReadOnly( true )]
        [Category( "Resource" )]
        [TypeConverter( typeof( MirDateTimeConverter ) )]
        [XmlAttribute( "created" )]
        public virtual DateTime Created
        {
            get { return created; }
            set
            {
                // Like Updated, Author and Updater, this setter raises PropertyChanging and
                // PropertyChanged only when the value actually differs. DateTime.MinValue serves
                // as the unset value, and ToString prints nothing for it.
                if ( value != created )
                {
                    OnPropertyChanging( "Created" );
                    created = value;
                    OnPropertyChanged( "Created" );
                }
            }
        }

        [DisplayAttribute( SingularNoun = "Updated" )]
        [DisplayAttribute( Context = "ContentView", 
                           SingularNoun = "Updated",
                           Priority = 7,
                           Weight = 1.0f  )]
        [DisplayAttribute( Context = "ImmediatelyAvailable",
                           SingularNoun = "Updated",
                           Priority = 7,
                           Weight = 1.0f )]
        [DisplayAttribute( SingularNoun = "Updated", Priority = 3 )]
        [ReadOnly( true )]
        [Category( "Resource" )]
        [TypeConverter( typeof( MirDateTimeConverter ) )]
        [XmlAttribute( "updated" )]
        public virtual DateTime Updated
        {
            get { return updated; }
            set
            {
                if ( value != updated )
                {
                    OnPropertyChanging( "Updated" );
                    updated = value;
                    OnPropertyChanged( "Updated" );
                }
            }
        }

        [DisplayAttribute( Context = "ContentView", 
                           SingularNoun = "Creator",
                           Priority = 6,
                           Weight = 1.0f )]
        [DisplayAttribute( Context = "ImmediatelyAvailable",
                           SingularNoun = "Creator",
                           Priority = 6,
                           Weight = 1.0f )]
        [DisplayAttribute( SingularNoun = "Creator", Priority = 3 )]
        [ReadOnly( true )]
        [Category( "Resource" )]
        [XmlAttribute( "author" )]
        public virtual string Author
        {
            get { return author; }
            set
            {
                if ( value != author )
                {
                    OnPropertyChanging( "Author" );
                    author = value;
                    OnPropertyChanged( "Author" );
                }
            }
        }

        [DisplayAttribute( Context = "ContentView", 
                           SingularNoun = "Updater",
                           Priority = 8,
                           Weight = 1.0f )]
        [DisplayAttribute( Context = "ImmediatelyAvailable",
                           SingularNoun = "Updater",
                           Priority = 8,
                           Weight = 1.0f )]
        [DisplayAttribute( SingularNoun = "Last Edited By", Priority = 3 )]
        [ReadOnly( true )]
        [Category( "Resource" )]
        [XmlAttribute( "updater" )]
        public virtual string Updater
        {
            get { return updater; }
            set
            {
                if ( value != updater )
                {
                    OnPropertyChanging( "Updater" );
                    updater = value;
                    OnPropertyChanged( "Updater" );
                }
            }
        }

        [DisplayAttribute( SingularNoun = "Type",
                           Hide = true,
                           Priority = 2,
                           Weight = 1.0f,
                           ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
                           TypeConverterString = "Quarizo.MimeTypeToSingularNounTypeConverter,Quarizo.Foundation.UI" )]
        [ReadOnly( true )]
        [Category( "Resource" )]
        [XmlAttribute( "mime_type" )]
        public virtual string MimeType
        {
            get { return mimeType; }
            // Unlike the timestamp setters, this raises MimeTypeChanging and MimeTypeChanged on
            // every assignment, so DisplayFormat is recomputed even when the same type string is
            // set again.
            set { OnMimeTypeChanging(); mimeType = value; OnMimeTypeChanged(); }
        }

        public event EventHandler MimeTypeChanged;

        protected virtual void OnMimeTypeChanged()
        {
            EventHandler e = MimeTypeChanged;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        public event EventHandler MimeTypeChanging;

        protected virtual void OnMimeTypeChanging()
        {
            EventHandler e = MimeTypeChanging;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        void Resource_ControllerChanging( object sender, EventArgs e )
        {
            // Detaches from the outgoing controller before it is replaced. OnControllerChanged
            // subscribes to the new controller's ResourceChanged.
            if ( Controller == null ) return;
            Controller.ResourceChanged -= new EventHandler<CollaborationEventArgs>( Controller_ResourceChanged );
        }

        protected virtual void OnControllerChanged( object sender, EventArgs e )
        {
            // A null controller means only the detach done in the Changing handler happens, so the
            // resource then receives no change notifications. Reassigning the same controller
            // detaches and then reattaches, so this path never leaves the handler registered
            // twice. The Attributes container is handed the new controller when it has none of its
            // own.
            if ( Controller == null ) return;
            Controller.ResourceChanged += new EventHandler<CollaborationEventArgs>( Controller_ResourceChanged );
            BindToMyController( new object[] { attributes } );
        }

        protected virtual void OnResourceChanged( ResourceCollaborationEventArgs rcea )
        {
            // Forwards a notification about a named member to that member. The base class maps
            // only "attributes"; for it, the controller is notified about the attributes
            // container's own address, carrying over the resource, notification kind and user
            // name, so listeners bound to that address react. Unknown names, or an attributes
            // container without an address, stop here.
            Resource r = GetContainedResourceByName( rcea.Member );
            if ( r == null ) return;

            if (r.Address == null ) return;
            Controller.Notify( this, new ResourceCollaborationEventArgs( r.Address, rcea.Resource, rcea.Notification, rcea.UserName ) );
        }

        protected virtual void OnResourceChanged( object sender, CollaborationEventArgs e )
        {
            // Dispatches on what happened to this resource on the server. Stale starts an
            // asynchronous refresh. Dirty marks the resource modified, which moves UpToDate to
            // Dirty. AddedChild refreshes only when the event carries a type and it equals
            // TypeToMonitor exactly; a subclass of the monitored type does not match.
            switch ( e.Notification )
            {
                case Notification.Stale:
                    UpdateAsync();
                    break;
                case Notification.Dirty:
                    SetModified();
                    break;
                case Notification.Deleted:
                    throw new ApplicationException( "Deleted still needs to be handled" );
                case Notification.EditCompleted:
                    // EditStarted and EditCompleted raise ApplicationException, which travels back
                    // through Controller_ResourceChanged to whoever raised the controller's
                    // ResourceChanged event.
                    throw new ApplicationException( "Editing is deprecated" );
                case Notification.EditStarted:
                    throw new ApplicationException( "Editing is deprecated" );
                case Notification.Reset:
                    // With the ResetAffectsContainersOnly setting on, a Reset does not refresh
                    // this resource itself and only refreshes its collaborative descendants below.
                    if ( !ResetAffectsContainersOnly )
                    {
                        UpdateAsync();
                    }

                    // update all collaborative descendants
                    IUnitOfCollaborationProvider uocp = this;
                    if ( uocp != null )
                    {
                        // In the base class the only unit of collaboration is the Attributes
                        // container, and a null one is skipped; subclasses that override
                        // EnumUnitsOfCollaboration extend what a Reset refreshes.
                        foreach ( IUnitOfCollab unitOfCollaboration in uocp.EnumUnitsOfCollaboration() )
                        {
                            if ( unitOfCollaboration == null ) continue;
                            unitOfCollaboration.UpdateAsync();
                        }
                    }
                    break;
                case Notification.AddedChild:
                    TypedCollaborationEventArgs tcea = e as TypedCollaborationEventArgs;
                    if ( tcea != null && TypeToMonitor != null )
                    {
                        if ( tcea.ResourceType == TypeToMonitor )
                            UpdateAsync();
                    }
                    break;
            }



            // Runs after the switch for every notification that did not throw, so a
            // ResourceCollaborationEventArgs is also forwarded to the named member, on top of
            // whatever the switch already did.
            ResourceCollaborationEventArgs rcea2 = e as ResourceCollaborationEventArgs;
            if ( rcea2 != null ) OnResourceChanged( rcea2 );
        }

        [XmlIgnore]
        public Type TypeToMonitor
        {
            // The backing field is NonSerialized and the property XmlIgnore, so the monitored type
            // does not survive serialization and must be set again; while it is null, AddedChild
            // notifications are ignored.
            get { return typeToMonitor; }
            set { typeToMonitor = value; }
        }

        void Controller_ResourceChanged( object sender, CollaborationEventArgs e )
        {
            // The controller's ResourceChanged event is shared by every subscribed resource, so
            // this filter keeps only notifications whose Href equals this Address under ordinal
            // string comparison. A trailing slash, different casing or a relative-versus-absolute
            // form means no match.
            string href = e.Href;
            string addr = Address;

            if ( href == addr )
            {
                OnResourceChanged( sender, e );
            }
        }

        protected virtual void ResetContainedResources( Resource relatedResource, string user )
        {
            // The base implementation refreshes the Attributes container asynchronously when one
            // is set and ignores both arguments.
            if ( attributes != null ) attributes.UpdateAsync();
        }

        protected virtual Resource GetContainedResourceByName( string name )
        {
            // Maps a member name from a ResourceCollaborationEventArgs to a contained resource; an
            // override that handles its own names and does not fall back to this method loses the
            // "attributes" mapping.
            switch ( name )
            {
                case "attributes":
                    return attributes;
                default:
                    return null;
            }
        }

        [XmlIgnore]
        [Browsable( false )]
        public IResourceContainer Container
        {
            get { return container; }
            set { container = value; }
        }

        public void Delete()
        {
            // Runs synchronously with no address check here: DeleteCommand itself puts resources
            // with an empty address into NonDeletedResources. The command steps the state through
            // Deleting to Deleted. DeleteCompleted is raised from the same handler DeleteAsync
            // uses, once the command reports RunCompleted.
            DeleteCommand deleteCommand = new DeleteCommand();
            deleteCommand.Controller = Controller;
            deleteCommand.AddInputResource( this );

            deleteCommand.RunCompleted += deleteCommand_RunCompleted;

            deleteCommand.Run();
        }

        public event EventHandler AddressToDeleteChanged;

        protected virtual void OnAddressToDeleteChanged()
        {
            EventHandler eh = AddressToDeleteChanged;
            if ( eh != null )
                eh( this, EventArgs.Empty );
        }

        public event EventHandler AddressToDeleteChanging;

        protected virtual void OnAddressToDeleteChanging()
        {
            EventHandler eh = AddressToDeleteChanging;
            if ( eh != null )
                eh( this, EventArgs.Empty );
        }

        protected virtual string AddressToUpdate
        {
            get { return Address; }
        }

        [Browsable( false )]
        public virtual string AddressToCreate
        {
            get
            {
                // New resources are created inside their container: this is null when there is no
                // Container or the container refuses this runtime type, and otherwise the
                // container's Address. On null, CommitCommand falls back to fixed per-type
                // collection paths, while DocumentCommitCommand fails.
                if ( Container == null ) return null;
                if ( !Container.CanCreate( GetType() ) ) return null;
                return Container.Address;
            }
        }

        public virtual void Commit( bool force )
        {
            // With force, a resource that ShouldCommit rejects is first pushed to Dirty so the
            // commit goes ahead. Example: UpToDate with every required property set gives
            // ShouldCommit false, so the state becomes Dirty and then commits. From New, Dirty is
            // rejected and throws; with required properties missing, the state becomes Dirty and
            // Commit then throws listing them.
            if ( force && ! ShouldCommit ) SetCollaborationState( CollaborationState.Dirty );
            Commit();
        }

        public virtual void Commit()
        {
            // Required-field validation happens before any network traffic: each public property
            // marked RequiredForCommitAttribute whose value is null is collected and listed in the
            // message, one per line. Value-type properties are never reported, since their boxed
            // value is never null.
            ArrayList invalidProps = new ArrayList();
            if ( !CanCommitPropCheck( invalidProps ) )
            {
                throw new ApplicationException( string.Format(
                    "{0} cannot be committed.\n\nRequired fields are missing:\n\t{1}",
                    this, CollectionUtils.Join( invalidProps, "\n\t" ) ) );
            }

            CommitCommand commitCommand = new CommitCommand();
            commitCommand.Controller = Controller;
            commitCommand.AddInputResource( this );
            // With SuppressRunException false, CommitCommand rethrows the first failure after
            // recording it, so a Commit that returns normally has left the resource UpToDate.
            commitCommand.SuppressRunException = false;

            commitCommand.Run();
        }

        [XmlIgnore]
        [Browsable( false )]
        public virtual IRestController Controller
        {
            get { return controller; }
            // OnControllerChanging must run while the old controller is still stored so the
            // Changing handler can unsubscribe from it; the Changed handler then subscribes to the
            // new one.
            set { OnControllerChanging(); controller = value; OnControllerChanged(); }
        }

        public event EventHandler ControllerChanged;

        protected virtual void OnControllerChanged()
        {
            EventHandler e = ControllerChanged;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        public event EventHandler ControllerChanging;

        protected virtual void OnControllerChanging()
        {
            EventHandler e = ControllerChanging;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        protected virtual void BindToMyController( IEnumerable objects )
        {
            // Hands this resource's controller to each IRestControllerBound item that has none; an
            // item that already has a controller keeps it, and nulls and other types are skipped.
            // For example, after UpdateFrom installs an attributes container with no controller
            // yet, this gives it the current one.
            if ( objects == null ) return;
            IEnumerator enumerator = objects.GetEnumerator();
            if ( enumerator == null ) return;
            foreach ( object value in objects )
            {
                IRestControllerBound b = value as IRestControllerBound;
                if ( b == null ) continue;
                if ( b.Controller == null ) b.Controller = Controller;
            }
        }

        /// <summary>
        /// Lets callers pass individual objects; a single Resource argument, as in CreateCopy and
        /// Clone, arrives here wrapped in a one-element array.
        /// </summary>
        protected virtual void BindToMyController( params object[] objects ) { BindToMyController( (IEnumerable)objects ); }



        [XmlElement( "attributes" )]
        [DisplayAttribute( SingularNoun = "Labels",
                           Priority = 5,
                           Weight = 1.0f,
                           ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
                           TypeConverterString = "Quarizo.ResourceContainerConcatNamesTypeConverter,Quarizo.Foundation.UI" )]
        public virtual ResourceAttributeContainer Attributes
        {
            get { return attributes; }
            // Binding happens immediately, so an assigned container can run UpdateAsync through
            // this resource's controller without further setup; no change events are raised for
            // this property.
            set { attributes = value; BindToMyController( new object[] { attributes } ); }
        }

        [Browsable( false )]
        [XmlElement( "opaque_data" )]
        public string OpaqueData
        {
            get { return opaqueData; }
            set { opaqueData = value; }
        }

        protected virtual void SetOpaqueData( object obj )
        {
            // Serializes any object into opaqueData as an XML string, using a serializer for the
            // object's runtime type; a null obj fails at GetType with NullReferenceException.
            // Reading back needs the same type: after SetOpaqueData(x) with x a Foo, use
            // GetOpaqueData<Foo>().
            XmlSerializer serializer = new XmlSerializer( obj.GetType() );
            using ( StringWriter sw = new StringWriter() )
            {
                serializer.Serialize( sw, obj );
                sw.Flush();
                opaqueData = sw.ToString();
            }
        }

        protected virtual T GetOpaqueData<T>()
        {
            // Null and empty both mean nothing has been stored and give default(T), which is null
            // for reference types. A string written for a different root type makes Deserialize
            // throw InvalidOperationException.
            if ( opaqueData == null )
                return default( T );

            if ( opaqueData.Length == 0 )
                return default( T );

            XmlSerializer serializer = new XmlSerializer( typeof( T ) );
            using ( StringReader sr = new StringReader( opaqueData ) )
            {
                return (T)serializer.Deserialize( sr );
            }
        }

        [XmlIgnore]
        [ReadOnly( true )]
        [Category( "Resource" )]
        public Uri FullAddress
        {
            get
            {
                // Resolves Address against the controller's BaseUri, so a relative address becomes
                // absolute; with no controller this throws NullReferenceException.
                string addr = new Uri( this.Controller.BaseUri, this.Address ).AbsoluteUri;

                // mir:// is a required prefix
                if ( !addr.StartsWith( "mir" ) )
                {
                    // Any other scheme is replaced by keeping everything from the first colon
                    // onward and prefixing "mir", so an http URI keeps its authority and path
                    // under the mir scheme. GetCacheId returns this value, so it also serves as
                    // the cache key.
                    addr = addr.Substring( addr.IndexOf( ':' ) );
                    addr = "mir" + addr;
                }

                return new Uri( addr );
            }
        }

        [Browsable( false )]
        [XmlAttribute( "proxy" )]
        public string ProxyAddress
        {
            get { return proxyAddress; }
            set { proxyAddress = value; }
        }

        [XmlIgnore]
        [Browsable( false )]
        [DisplayAttribute( SingularNoun = "Type",
                           Priority=2,
                           Weight = 1.0f,
                           Context = "ContentView" )]
        [DisplayAttribute( SingularNoun = "Target Type",
                           Priority = 4,
                           Weight = 1.0f,
                           Context = "Target" )]
        public virtual Type DisplayType
        {
            get { return GetType(); }
        }

        [XmlIgnore]
        [Browsable( false )]
        public virtual string DisplayName
        {
            // The address doubles as the display name, so an unsaved resource shows null here, and
            // CreateCopy's error message uses it too.
            get { return Address; }
        }

        [XmlIgnore]
        [Browsable( false )]
        public virtual DataFormat DisplayFormat
        {
            get { return displayFormat; }
            set { OnDisplayFormatChanging(); displayFormat = value; OnDisplayFormatChanged(); }
        }

        public event EventHandler DisplayFormatChanged;

        protected virtual void OnDisplayFormatChanged()
        {
            EventHandler e = DisplayFormatChanged;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        public event EventHandler DisplayFormatChanging;

        protected virtual void OnDisplayFormatChanging()
        {
            EventHandler e = DisplayFormatChanging;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        /// <summary>
        /// After an update, each link in Related whose relationship IsRelatedResource accepts is
        /// fetched through Controller.Get and handed to SetRelatedResource. The base
        /// IsRelatedResource returns false, so nothing is fetched unless a subclass opts in. This
        /// runs inside OnUpdateCompleted's try block, so a failing Get keeps UpdateCompleted
        /// handlers from running and is recorded on the event arguments instead.
        /// </summary>
        protected virtual void BeforeFireUpdateCompleted()
        {
            // look at the resource relationships and push values into our local
            // relationships if we know about them
            if ( Related != null )
            {
                foreach ( Link rel in Related )
                {
                    // skip related resources that are unknown
                    if ( !IsRelatedResource( rel.Relationship ) ) continue;

                    // otherwise, we want this relationship:
                    Resource related = (Resource)Controller.Get(rel.Address);
                    SetRelatedResource( rel.Relationship, related );
                }
            }
        }

        /// <summary>
        /// IsRelatedResource and SetRelatedResource work as a pair: a subclass names the
        /// relationship strings it understands in the first and stores the fetched resource in the
        /// second.
        /// </summary>
        protected virtual bool IsRelatedResource( string rel )
        {
            return false;
        }

        protected virtual void SetRelatedResource( string rel, Resource r )
        {
        }

        public virtual void Update()
        {
            Update( false );
        }

        public virtual void Update( bool force )
        {
            // Synchronous refresh. An empty address returns without raising UpdateCompleted,
            // unlike UpdateAsync, which raises a short-circuited completion. force becomes
            // IgnoreCache. After Run, UpdateCompleted fires with fresh arguments that carry none
            // of the command's exception or failure lists.
            if ( string.IsNullOrEmpty( Address ) ) return;

            UpdateCommand updateCommand = new UpdateCommand();
            updateCommand.Controller = Controller;
            updateCommand.IgnoreCache = force;
            updateCommand.AddInputResource( this );

            updateCommand.Run();
            OnUpdateCompleted( new UpdateAsyncEventArgs() );
        }

        public Resource Resolve()
        {
            // Returns whatever the controller reads for Address, which may be a different instance
            // from this one; a null address gives null, and a non-Resource result makes the cast
            // throw InvalidCastException.
            if ( Address == null ) return null;
            return (Resource)Controller.Read( Address );
        }

        public virtual void UpdateFrom( object result )
        {
            // Copies server state into this instance. A null result throws ArgumentNullException;
            // a result that is not a Resource, such as an Atom Feed handed over for a container,
            // is ignored by this base implementation.
            if ( result == null ) throw new ArgumentNullException( "result" );

            Resource r = result as Resource;
            if ( r == null ) return;

            // mimeType and displayFormat are written to fields, so MimeType events do not fire and
            // DisplayFormat is taken from the source rather than recomputed. The timestamps and
            // author fields go through their setters and raise PropertyChanged only for values
            // that differ.
            mimeType = r.mimeType;
            displayFormat = r.displayFormat;
            Created = r.Created;
            Updated = r.Updated;
            Author = r.Author;
            Updater = r.Updater;
            LastModified = r.LastModified;
            ETag = r.ETag;

            // Important that this be after LastModified & ETag are loaded
            Address = r.Address;

            // The attributes and related references are taken over from the source rather than
            // duplicated, and writing the fields skips the Related setter's events.
            // BindToMyController then gives the attributes container this resource's controller if
            // it has none.
            opaqueData = r.opaqueData;
            proxyAddress = r.proxyAddress;

            attributes = r.attributes;
            related = r.related;
            BindToMyController( new object[] { attributes } );
        }

        [DebuggerStepThrough]
        public override int GetHashCode()
        {
            // Identity is the address: two resources are equal when their Address strings are
            // equal, and two with null addresses are equal and both hash to 0. Changing Address
            // changes the hash code, so a resource's address must stay fixed while it is a key in
            // a hash-based collection.
            if ( Address == null ) return 0;
            return Address.GetHashCode();
        }

        public override bool Equals( object obj )
        {
            Resource rhs = obj as Resource;
            if ( rhs == null ) return false;
            return object.Equals( Address, rhs.Address );
        }

        public override string ToString()
        {
            // Timestamps use the round-trip "o" format, and DateTime.MinValue is printed as empty.
            // For example, a Host with no timestamps and ShowAddressInName off prints "Host"
            // followed by two spaces.
            if ( ShowAddressInName )
                return string.Format(
                "{0} [{1}] {2} {3}",
                GetType().Name,
                Address,
                Created > DateTime.MinValue ? Created.ToString( "o" ) : string.Empty,
                Updated > DateTime.MinValue ? Updated.ToString( "o" ) : string.Empty );
            else
                return string.Format(
                "{0} {1} {2}",
                GetType().Name,
                Created > DateTime.MinValue ? Created.ToString( "o" ) : string.Empty,
                Updated > DateTime.MinValue ? Updated.ToString( "o" ) : string.Empty );
        }

        #region CreateCopy

        public Resource CreateCopy()
        {
            return CreateCopy( false );
        }

        public virtual Resource CreateCopy( bool includeAddress )
        {
            // Requires a parameterless constructor on the runtime type. UpdateFrom makes the copy
            // share attributes and related with this resource. The copy receives the container
            // and, since it has no controller yet, this resource's controller. Clearing the
            // address does not touch the collaboration state, because a new instance is already
            // Unknown and SetCollaborationState returns early.
            Resource r = (Resource)Activator.CreateInstance( GetType() );
            if ( r == null ) throw new ApplicationException( string.Format( "Error while copying {0}", DisplayName ) );
            r.UpdateFrom( this );
            r.container = container;
            BindToMyController( r );


            if ( !includeAddress ) r.Address = null;

            return r;
        }

        /// <summary>determines whether CreateShallowCopy will work (due to write accessors)</summary>
        [Browsable( false )]
        public virtual bool CanCreateShallowCopy
        {
            get { return true; }
        }

        /// <summary>Creates a copy of the parent resource but without any remote references (but not the resource's
        /// address)</summary>
        public virtual Resource CreateShallowCopy()
        {
            // Subclasses return false from CanCreateShallowCopy when their remote-bound properties
            // cannot be nulled through write accessors; this guard then throws
            // ApplicationException.
            if ( !CanCreateShallowCopy ) throw new ApplicationException( string.Format( "{0} cannot be copied.", this ) );

            Resource copy = CreateCopy();

            // Each public property of the copy whose declared type implements IRestControllerBound
            // and has a setter is set to null on the copy. FindInterfaces lists only the
            // interfaces a type implements, so a property declared with the IRestControllerBound
            // interface type itself is not matched.
            PropertyInfo[] copyPropertyInfo = copy.GetType().GetProperties();
            foreach ( PropertyInfo info in copyPropertyInfo )
            {
                // If it's a remote resource, null it out

                if ( info.PropertyType.FindInterfaces( delegate( Type typeObj, object criteriaObj )
                {
                    return typeObj == (Type)criteriaObj;
                },
                    typeof( IRestControllerBound )
                ).Length == 0 ) continue;

                if ( !info.CanWrite ) continue;
                info.SetValue( copy, null, null );
            }

            return copy;
        }

        #endregion CreateCopy

        #region IRemoteCachable Members

        [XmlIgnore]
        [ReadOnly( true )]
        [Browsable( false )]
        public virtual DateTime? LastModified { get; set; }

        [XmlIgnore]
        [ReadOnly( true )]
        [Browsable( false )]
        public string ETag { get; set; }

        public virtual bool NeverCache
        {
            get { return false; }
        }

        public virtual void Invalidate()
        {
            Invalidate( false );
        }

        /// <summary>
        /// Delegates to the controller, which per the note above must cascade to connected
        /// resources; without a controller nothing is invalidated.
        /// </summary>
        public virtual void Invalidate( bool removeCompletely )
        {
            // this MUST be an invalidate which does a nested invalidate for all connected resources
            if ( Controller != null ) Controller.Invalidate( this, removeCompletely );
        }

        public virtual object GetCacheId()
        {
            // Because the cache id is FullAddress, asking for it without a controller throws
            // NullReferenceException.
            return FullAddress;
        }

        #endregion

        /// <summary>Creates a copy of the resource without the address</summary>
        /// <returns>a new copy of the resource</returns>
        public object Clone()
        {
            // Unlike CreateCopy, the controller is bound before any data is copied, so an
            // UpdateFrom override already sees it. The container is not carried over. Types
            // implementing ICloneableUpdateFrom get their own UpdateFrom with true as the second
            // argument; all others use the base UpdateFrom.
            object cloneObj = Activator.CreateInstance( GetType() );
            Resource r = (Resource)cloneObj;
            BindToMyController( r );

            // allow inheritors to come up with their own clone implementations
            ICloneableUpdateFrom cloneable = cloneObj as ICloneableUpdateFrom;
            if ( cloneable == null ) r.UpdateFrom( this );
            else cloneable.UpdateFrom( this, true );

            return r;
        }

        public virtual IEnumerable<IUpdatableAsync> EnumUpdatableAsyncs()
        {
            // Yields the Attributes container even when it is null.
            yield return Attributes;
        }

        /// <summary>An address to remove this resource via the REST protocol</summary>
        [XmlIgnore]
        [Browsable( false )]
        [AddressToRemove]
        public string AddressToRemove
        {
            get { return addressToRemove; }
            // Raises the AddressToDelete events on every assignment, including reassigning the
            // same value.
            set { OnAddressToDeleteChanging(); addressToRemove = value; OnAddressToDeleteChanged(); }
        }

        public void RemoveFromContainer()
        {
            // Issues a synchronous Controller.Delete on AddressToRemove and leaves this resource's
            // collaboration state untouched, unlike DeleteCommand; an unset AddressToRemove throws
            // ArgumentNullException.
            if ( AddressToRemove == null ) throw new ArgumentNullException( "this.AddressToRemove" );
            Controller.Delete( AddressToRemove, true );
        }

        public virtual IEnumerable<IUnitOfCollab> EnumUnitsOfCollaboration()
        {
            yield return attributes;
        }

        #region Collaborator State

        [DisplayAttribute( SingularNoun = "Collaboration State",
                           Priority = 100,
                           Hide = true )]
        [XmlIgnore]
        [Browsable( false )]
        public virtual CollaborationState CollaborationState
        {
            get { return collaborationState; }
            set
            {
                // Assigning the property directly performs no transition check and sends no
                // controller notification; SetCollaborationState is the checked route. An equal
                // value raises nothing, and otherwise the order is StateChanging,
                // PropertyChanging, store, PropertyChanged, StateChanged.
                if ( collaborationState == value ) return;
                OnCollaborationStateChanging();
                OnPropertyChanging( "CollaborationState" );
                collaborationState = value;
                OnPropertyChanged( "CollaborationState" );
                OnCollaborationStateChanged();
            }
        }

        public event EventHandler CollaborationStateChanged;

        protected virtual void OnCollaborationStateChanged()
        {
            EventHandler e = CollaborationStateChanged;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        public event EventHandler CollaborationStateChanging;

        protected virtual void OnCollaborationStateChanging()
        {
            EventHandler e = CollaborationStateChanging;
            if ( e != null )
                e( this, EventArgs.Empty );
        }

        /// <summary>
        /// Changes the collaboration state to whatever is in the new parameter.  The parameter should be a valid collaboration state.  If
        /// the transition to go from the old state to the new state is not valid, then an exception will
        /// be thrown.  So after this method is run, do not expect that the collaboration state will be whatever you passed to the method.
        /// In other words, always check CollaborationState to get the actual state.
        /// </summary>
        /// <param name="proposed">A proposed collaboration state</param>
        public virtual void SetCollaborationState( CollaborationState proposed )
        {
            var state = this.CollaborationState;

            if ( state == proposed ) return;

            // CollaborationStateChanging fires here before the transition is checked, and the
            // property setter fires it again, so handlers can see it twice for one change, or once
            // with no Changed when the transition is rejected.
            this.OnCollaborationStateChanging();

            // The table is keyed on the current state. New accepts only Committing. UpToDate
            // allows Dirty but rejects Deleted, which must go through Deleting. Conflicted rejects
            // UpToDate, so the path is Conflicted, Updating, UpToDate. Unknown accepts anything,
            // which lets a freshly constructed resource enter any state.
            switch ( state )
            {
                case CollaborationState.New:
                    if ( proposed != CollaborationState.Committing ) throw new CollaborationChangeException( state, proposed, "Must save resource first" );
                    break;

                case CollaborationState.Updating:
                    if ( proposed != CollaborationState.UpToDate && proposed != CollaborationState.Deleting ) throw new CollaborationChangeException( state, proposed, "Resource is not finished updating" );
                    break;

                case CollaborationState.UpToDate:
                    if ( proposed == CollaborationState.New ) throw new CollaborationChangeException( state, proposed, "Resource already exists on the controller" );
                    if ( proposed == CollaborationState.Conflicted ) throw new CollaborationChangeException( state, proposed, "Must modify the resource locally" );
                    if ( proposed == CollaborationState.Deleted ) throw new CollaborationChangeException( state, proposed, "Cannot bypass Deleting state" );
                    break;

                case CollaborationState.Committing:
                    if ( proposed != CollaborationState.UpToDate ) throw new CollaborationChangeException( state, proposed, "Resource is not finished commiting" );
                    break;

                case CollaborationState.Dirty:
                    if ( proposed == CollaborationState.New ) throw new CollaborationChangeException( state, proposed, "Resource already exists on the controller" );
                    if ( proposed == CollaborationState.Deleted ) throw new CollaborationChangeException( state, proposed, "Cannot bypass Deleting state" );
                    break;

                case CollaborationState.Conflicted:
                    if ( proposed == CollaborationState.New ) throw new CollaborationChangeException( state, proposed, "Resource already exists on the controller" );
                    if ( proposed == CollaborationState.UpToDate ) throw new CollaborationChangeException( state, proposed, "Cannot bypass Updating state" );
                    if ( proposed == CollaborationState.Dirty ) throw new CollaborationChangeException( state, proposed, "Resource has been modified on the controller" );
                    if ( proposed == CollaborationState.Deleted ) throw new CollaborationChangeException( state, proposed, "Cannot bypass Deleting state" );
                    break;

                case CollaborationState.Deleting:
                    if ( proposed != CollaborationState.Deleted ) throw new CollaborationChangeException( state, proposed, "Resource is not finished deleting" );
                    break;

                case CollaborationState.Deleted:
                    if ( proposed != CollaborationState.Deleting ) throw new CollaborationChangeException( state, proposed, "Cannot change the state of a deleted resource" );
                    break;

                case CollaborationState.Unknown:
                    break;

                default:
                    // Reached only for enum values none of the cases above handle.
                    throw new CollaborationChangeException( state, proposed, "Unsupported collaboration state" );
            }

            // After the state is stored, the controller is notified with Notification.None and the
            // current address, so observers bound to that address learn the state moved; without a
            // controller only the local events fire.
            this.CollaborationState = proposed;

            if ( this.Controller != null )
                this.Controller.Notify( this, this.Address, Notification.None );
        }

        #region State Properties

        /// <summary>
        /// If it makes sense for this resource to be able to be updated given the current collaboration state, CanUpdate returns
        /// true.  Otherwise, CanUpdate returns false.
        /// </summary>
        [XmlIgnore]
        public virtual bool CanUpdate
        {
            get
            {
                // Updating needs both an address and a settled server state; New, Updating,
                // Committing, Deleting, Deleted and Unknown all give false.
                return Address != null && (
                    CollaborationState == CollaborationState.UpToDate ||
                    CollaborationState == CollaborationState.Dirty ||
                    CollaborationState == CollaborationState.Conflicted
                    );
            }
        }

        /// <summary>
        /// If it makes sense for this resource to be able to be committed given the current collaboration state, CanCommit returns
        /// true.  Otherwise, CanCommit returns false (this includes having properties that are missing).
        /// </summary>
        [XmlIgnore]
        public virtual bool CanCommit
        {
            get
            {
                // The result depends only on required properties; ShouldCommit adds the
                // collaboration-state check on top.
                return CanCommitPropCheck( null );
            }
        }

        /// <summary>
        /// If the resource can be committed AND the resource is dirty (and just the resource.. this won't check children collaboration states)
        /// then ShouldCommit returns true, otherwise false
        /// </summary>
        public virtual bool ShouldCommit
        {
            get
            {
                // Example: a Dirty resource with every required property set gives true, while the
                // same resource in UpToDate gives false because there is nothing to send.
                return CanCommitPropCheck( null ) && CanCommitCollabCheck;
            }
        }

        /// <summary>
        /// CanCommit can be split into whether we're missing information, and whether we're missing a
        /// collaboration state.  This method does not check collaboration states for commiting.  If invalidProps
        /// is passed an IList object, it will add all properties that are missing.
        /// </summary>
        public virtual bool CanCommitPropCheck( IList invalidProps )
        {
            List<PropertyInfo> missingProps = GetRequiredProperties( delegate( PropertyInfo pi )
            {
                object value = pi.GetValue( this, null );
                return value == null;
            } );

            if ( missingProps.Count > 0 )
            {
                // The PropertyInfo objects themselves are appended, and Commit joins them into its
                // error message.
                if ( invalidProps != null ) CollectionUtils.Append( invalidProps, missingProps );
                return false;
            }

            return true;
        }

        [XmlIgnore]
        protected virtual bool CanCommitCollabCheck
        {
            get
            {
                // Updating, Committing, Deleting, UpToDate and Unknown count as nothing to commit.
                return ( CollaborationState == CollaborationState.New ||
                        CollaborationState == CollaborationState.Dirty ||
                        CollaborationState == CollaborationState.Conflicted ||
                        CollaborationState == CollaborationState.Deleted );
            }
        }

        protected virtual List<PropertyInfo> GetRequiredProperties( Predicate<PropertyInfo> match )
        {
            Type type = this.GetType();
            List<PropertyInfo> props = new List<PropertyInfo>();
            // Scans the public properties of the runtime type; Attribute.IsDefined also finds the
            // marker on the base declaration of an overridden property. The predicate decides
            // which marked properties are returned, for example those whose value is null.
            foreach ( PropertyInfo prop in type.GetProperties() )
            {
                if ( !Attribute.IsDefined( prop, typeof( RequiredForCommitAttribute ) ) )
                    continue;

                if ( match( prop ) )
                    props.Add( prop );
            }

            return props;
        }

        /// <summary>
        /// If it makes sense for this resource to be able to be deleted given the current collaboration state, CanDelete
        /// returns true.  Otherwise, CanDelete returns false.
        /// </summary>
        [XmlIgnore]
        public virtual bool CanDelete
        {
            get
            {
                // Deleting requires a state known to exist on the server; a New resource has
                // nothing to delete there.
                return ( CollaborationState == CollaborationState.UpToDate ||
                        CollaborationState == CollaborationState.Dirty ||
                        CollaborationState == CollaborationState.Conflicted );
            }
        }

        /// <summary>
        /// If it makes sense for this resource to be able to be open for modification given the current collaboration state,
        /// CanModify returns true.  Otherwise, CanModify returns false.  Note that even if CanModify is returns true, it is a
        /// good idea to make sure CanUpdate is also true if you need the resource to be up to date before modifying it.
        /// </summary>
        [XmlIgnore]
        public virtual bool CanModify
        {
            get
            {
                // Unlike CanDelete and CanCheck, New counts here, because an unsaved resource can
                // be edited before its first commit.
                return ( CollaborationState == CollaborationState.New ||
                        CollaborationState == CollaborationState.UpToDate ||
                        CollaborationState == CollaborationState.Dirty ||
                        CollaborationState == CollaborationState.Conflicted );
            }
        }

        /// <summary>
        /// Whether or not it makes sense to verify freshness
        /// </summary>
        [XmlIgnore]
        public virtual bool CanCheck
        {
            get
            {
                // Checking freshness needs a version received from the server, hence the same
                // three states as CanDelete.
                return ( CollaborationState == CollaborationState.UpToDate ||
                        CollaborationState == CollaborationState.Dirty ||
                        CollaborationState == CollaborationState.Conflicted );
            }
        }

        #endregion
        #endregion Collaborator State

        #region IUpdatableAsync Members

        public event EventHandler UpdateCompleted;

        protected virtual void OnUpdateCompleted( UpdateAsyncEventArgs e )
        {
            // BeforeFireUpdateCompleted and the UpdateCompleted handlers run inside the try. An
            // exception is written to debug output, stored on e.Exception, and added to
            // e.FailedResources keyed by this resource when that collection exists and does not
            // list it yet. The catch does not rethrow, so Update and the command completion paths
            // do not see the exception.
            try
            {
                BeforeFireUpdateCompleted();

                EventHandler handler = UpdateCompleted;
                if ( handler != null ) handler( this, e );
            }
            catch ( Exception exception )
            {
                Debug.Write( exception.ToString() );
                e.Exception = exception;
                if ( e.FailedResources != null && !e.FailedResources.ContainsKey( this ) )
                    e.FailedResources.Add( this, exception );
            }
        }

        public virtual void UpdateAsync()
        {
            UpdateAsync( false );
        }

        public virtual void UpdateAsync( bool readThrough )
        {
            UpdateAsync( readThrough, CommandPriority.Normal );
        }

        public virtual void UpdateAsync( bool readThrough, CommandPriority priority )
        {
            // Without an address, or once Deleting or Deleted, no command is built and
            // UpdateCompleted is raised at once with ShortCircuited true and IgnoreCache mirroring
            // the request, so listeners still get a completion.
            if ( Address == null || CollaborationState == CollaborationState.Deleted
                || CollaborationState == CollaborationState.Deleting )
            {
                UpdateAsyncEventArgs updateAsyncEventArgs = new UpdateAsyncEventArgs();
                updateAsyncEventArgs.ShortCircuited = true;
                updateAsyncEventArgs.IgnoreCache = readThrough;
                OnUpdateCompleted( updateAsyncEventArgs );
                return;
            }

            UpdateCommand updateCommand = new UpdateCommand();
            updateCommand.Priority = priority;
            // With SuppressRunException true, failures are recorded in FailedResources and
            // reported through UpdateCompleted rather than thrown. RunCompleted is hooked before
            // StartRun so a completion raised during the start is not lost.
            updateCommand.SuppressRunException = true;
            updateCommand.Controller = Controller;
            updateCommand.IgnoreCache = readThrough;
            updateCommand.RunCompleted += uc_RunCompleted;
            updateCommand.AddInputResource( this );
            updateCommand.StartRun();
        }

        void uc_RunCompleted( object sender, EventArgs e )
        {
            // unwire and notify updatecompleted
            UpdateCommand uc = (UpdateCommand)sender;
            // Unhooking removes the command's reference to this handler, so a finished command
            // stops notifying this resource.
            uc.RunCompleted -= uc_RunCompleted;
            NotifyUpdateCompleted( sender, e );
        }

        public void NotifyUpdateCompleted( object sender, EventArgs e )
        {
            // Public so other code can report an UpdateCommand's completion. A sender of another
            // type makes the cast throw InvalidCastException, which is stored in args.Exception;
            // UpdateCompleted still fires, with the rest of the arguments left at their defaults.
            UpdateAsyncEventArgs args = new UpdateAsyncEventArgs();
            try
            {
                UpdateCommand command = (UpdateCommand)sender;
                args.IgnoreCache = command.IgnoreCache;
                args.ShortCircuited = false;
                args.Exception = command.Exception;
                args.FailedResources = command.FailedResources;
                args.UpdatedResources = command.UpdatedResources;
                args.CollabContext = command.CollabContext;
            }
            catch ( Exception ex )
            {
                args.Exception = ex;
            }

            OnUpdateCompleted( args );
        }
        #endregion

        #region ICommitableAsync Members

        public event EventHandler CommitCompleted;

        protected virtual void OnCommitCompleted( CommitAsyncEventArgs e )
        {
            EventHandler handler = CommitCompleted;
            if ( handler != null )
                handler( this, e );
        }

        public virtual void CommitAsync()
        {
            // Skips the required-property check that the synchronous Commit performs; failures are
            // recorded by the command and reported through CommitCompleted instead of being
            // thrown.
            CommitCommand commitCommand = new CommitCommand();
            commitCommand.RunCompleted += commitCommand_RunCompleted;
            commitCommand.Controller = Controller;
            commitCommand.AddInputResource( this );
            commitCommand.SuppressRunException = true;
            commitCommand.StartRun();
        }

        private void commitCommand_RunCompleted( object sender, EventArgs e )
        {
            CommitCommand command = (CommitCommand)sender;
            CommitAsyncEventArgs cae = new CommitAsyncEventArgs();
            cae.Exception = command.Exception;
            cae.CommittedResources = command.CommittedResources;
            cae.FailedResources = command.FailedResources;
            cae.CollabContext = command.CollabContext;

            OnCommitCompleted( cae );
            // CommitCompleted fires first; when the arguments report no failure, UpdateCompleted
            // also fires with Commited set, so listeners that only watch updates refresh after a
            // commit as well.
            if ( !cae.HasFailed )
            {
                UpdateAsyncEventArgs tmp = new UpdateAsyncEventArgs();
                tmp.Commited = true;
                OnUpdateCompleted( tmp );
            }
        }
        #endregion

        #region IDeletableAsync Members

        public void DeleteAsync()
        {
            DeleteCommand deleteCommand = new DeleteCommand();
            deleteCommand.RunCompleted += deleteCommand_RunCompleted;
            deleteCommand.Controller = Controller;
            deleteCommand.AddInputResource( this );
            deleteCommand.SuppressRunException = true;

            deleteCommand.StartRun();
        }

        private void deleteCommand_RunCompleted( object sender, EventArgs e )
        {
            DeleteCommand command = (DeleteCommand)sender;
            // Only the exception and FailedResources are passed on.
            AsyncResourceEventArgs arae = new AsyncResourceEventArgs();

            arae.Exception = command.Exception;
            arae.FailedResources = command.FailedResources;

            OnDeleteCompleted( arae );
        }

        public event EventHandler DeleteCompleted;

        protected virtual void OnDeleteCompleted( AsyncResourceEventArgs e )
        {
            EventHandler handler = DeleteCompleted;
            if ( handler != null )
                handler( this, e );
        }
        #endregion

        #region IModifiable Members

        /// <summary>
        /// Returns whether or not the resource has been modified since the update command has run
        /// </summary>
        public bool Modified { get { return modified; } }

        /// <summary>
        /// Marks the resource as having been modified
        /// </summary>
        public void SetModified()
        {
            SetModified( true );
        }

        /// <summary>
        /// Sets whether or not the resource has been modified
        /// </summary>
        /// <param name="value">mod state</param>
        public void SetModified( bool value )
        {
            // Only an UpToDate resource moves to Dirty, and only when value is true; other states,
            // such as New or Conflicted, keep their state. Passing false clears the flag and never
            // changes the state.
            if ( CollaborationState == CollaborationState.UpToDate && value )
                SetCollaborationState( CollaborationState.Dirty );

            modified = value;
        }
        #endregion IModifiable

        #region ICheckableAsync Members
        public void CheckAsync()
        {
            // Create a command to check validity        
            CheckFreshnessCommand command = new CheckFreshnessCommand();
            command.RunCompleted += check_RunCompleted;
            command.Controller = Controller;
            command.AddInputResource( this );
            command.SuppressRunException = true;
            command.StartRun();
        }

        private void check_RunCompleted( object sender, EventArgs e )
        {
            CheckFreshnessCommand command = (CheckFreshnessCommand)sender;
            // The command's exception and its passed and failed lists are handed to CheckCompleted
            // listeners.
            CheckEventArgs cae = new CheckEventArgs();
            cae.Exception = command.Exception;
            cae.CheckFailedResourceList = command.CheckFailedResources;
            cae.CheckPassedResourceList = command.CheckPassededResources;

            OnCheckCompleted( cae );
        }

        /// <summary>
        /// This is the callback for checking the validity of a resource with the server
        /// </summary>
        public event CheckEventHandler CheckCompleted;

        protected virtual void OnCheckCompleted( CheckEventArgs e )
        {
            CheckEventHandler eventHandler = this.CheckCompleted;
            if ( eventHandler != null )
                eventHandler( this, e );
        }
        #endregion

        public class UpdateCommand : RestCommandBase
        {
            public UpdateCommand()
            {
                // Records the call stack at construction, which shows where the command was
                // created when it later fails on another thread.
                StackTrace = new StackTrace();
            }

            [DefaultValue( false )]
            public bool IgnoreCache
            {
                get { return ignoreCache; }
                set { ignoreCache = value; }
            }

            public ResourceList UpdatedResources
            {
                get { return updatedResources; }
                set { updatedResources = value; }
            }

            protected virtual object Download( Resource r )
            {
                object src = null;

                try
                {
                    string address = r.Address;
                    Content c = r as Content;

                    // Content is fetched as metadata only by asking the controller for a Content;
                    // IQueryByAddress resources instead supply an address with their query
                    // appended.
                    if ( c != null )
                    {
                        // update content (does *not* include data, just meta-information for content)
                        src = Controller.Get( address, IgnoreCache, typeof( Content ) );
                    }
                    else
                    {
                        IQueryByAddress obj = r as IQueryByAddress;

                        // IQueryByAddresses require a custom treatment for the address
                        if ( obj != null )
                        {
                            address = obj.GetAddressWithQuery();
                        }

                        src = Controller.Get( address, IgnoreCache );
                    }

                    // A null result from the controller is passed straight back and skips the
                    // container check.
                    if ( src == null ) return null;
                    // A container given a single-resource payload fails here with
                    // InvalidOperationException, which the catch below logs and rethrows.
                    CheckIsUpdatableFrom( r, src );
                    return src;
                }
                catch ( Exception ex )
                {
                    Debug.WriteLine( string.Format( "Download [{0}] {1}", r, ex.ToString() ) );
                    // A MissingResourceException, thrown directly or as the inner exception,
                    // becomes a null result, which UpdateResource treats as a server-side
                    // deletion.
                    if ( ex is MissingResourceException || ex.InnerException is MissingResourceException ) return null;
                    throw;
                }
            }

            [DebuggerStepThrough]
            public static bool IsUpdatableFrom( Resource r, object source )
            {
                // Truth table: a non-container target accepts any source; a container target
                // accepts only a ResourceContainer or an Atom Feed. For example, a HostContainer
                // fed a single Host fails, while a Host fed a Feed passes.
                return !( r is ResourceContainer ) ||
                       ( source is ResourceContainer || source is Quarizo.Web.Atom.Feed );
            }

            public static void CheckIsUpdatableFrom( Resource r, object source )
            {
                if ( !IsUpdatableFrom( r, source ) )
                    throw new InvalidOperationException( "Attempt to update a resource container with a single resource" );
            }

            protected virtual void UpdateResourceFrom( Resource r, object source )
            {
                CheckIsUpdatableFrom( r, source );
                r.UpdateFrom( source );
            }

            protected virtual void UpdateResource( Resource r )
            {
                // The download happens before the state check, so a resource that reached Deleting
                // or Deleted meanwhile keeps that state and the downloaded data is discarded.
                object result = Download( r );

                if ( r.CollaborationState == CollaborationState.Deleted || r.CollaborationState == CollaborationState.Deleting )
                    return;

                if ( result == null )
                {
                    //
                    // we took a miss, which probably indicates that the resource has been deleted on the server
                    // we don't have a way to determine whether this is the case or not as the server would just
                    // return 404 in any case
                    //
                    // we have a pretty solid idea that this resource has been deleted, so we can change the state
                    // but only if it hasn't been deleted already
                    //
                    if ( r.CollaborationState == CollaborationState.Deleted )
                        return;

                    // Two steps are needed because SetCollaborationState rejects jumping straight
                    // to Deleted from UpToDate, Dirty or Conflicted; from Committing, Deleting is
                    // rejected and the exception reaches InnerRun's catch.
                    r.SetCollaborationState( CollaborationState.Deleting );
                    r.SetCollaborationState( CollaborationState.Deleted );
                }
                else
                {
                    // Updating is accepted from UpToDate, Dirty, Conflicted and Unknown;
                    // Committing rejects it. If UpdateResourceFrom throws, the resource stays in
                    // Updating and the exception reaches InnerRun's catch.
                    r.SetCollaborationState( CollaborationState.Updating );

                    UpdateResourceFrom( r, result );

                    r.SetCollaborationState( CollaborationState.UpToDate );

                    UpdatedResources.Add( r );
                }
            }

            /// <summary>
            /// Override this method to customize the behavior of the update command.
            /// </summary>
            protected override void InnerRun()
            {
                Resource[] resources = GetInputResources();

                // Progress is reported before each resource and once at the end: with three
                // resources, the calls are 0, 1, 2 and then 3 of 3.
                int currentResource = 0;
                int resourceCount = resources.Length;

                foreach ( Resource r in resources )
                {
                    NotifyProgress( currentResource++, resourceCount );

                    try
                    {
                        // A New resource has never been saved, so there is nothing to download;
                        // Deleted resources are skipped without counting as updated or failed.
                        if ( r.collaborationState == CollaborationState.New )
                            throw new ApplicationException( string.Format( "{0} is new and won't be updated", r ) );

                        if ( string.IsNullOrEmpty( r.Address ) )
                        {
                            throw new ArgumentException( string.Format( "{0} has an invalid address", r ) );
                        }

                        if ( r.CollaborationState != CollaborationState.Deleted )
                        {
                            UpdateResource( r );
                        }
                    }
                    catch ( Exception exception )
                    {
                        // With SuppressRunException set, the failure is recorded and the loop
                        // moves on to the next resource; otherwise it is rethrown after being
                        // recorded.
                        AddFailedResource( r, exception );
                        if ( !SuppressRunException ) throw;
                    }
                }
                NotifyProgress( currentResource, resourceCount );
            }

            private bool ignoreCache;
            private ResourceList updatedResources = new ResourceList();
        }

        public class DeleteCommand : RestCommandBase
        {
            /// <summary>
            /// Properties with public setters before the command was run so they can be bound.
            /// </summary>
            public ResourceList DeletedResources
            {
                get { return deletedResources; }
                set { deletedResources = value; }
            }

            public ResourceList NonDeletedResources
            {
                get { return nonDeletedResources; }
                set { nonDeletedResources = value; }
            }

            protected override void InnerRun()
            {
                Resource[] resources = GetInputResources();

                int currentResource = 0;
                int resourceCount = resources.Length;
                foreach ( Resource r in resources )
                {
                    NotifyProgress( currentResource++, resourceCount );
                    try
                    {
                        string address = r.Address;
                        if ( string.IsNullOrEmpty( address ) )
                        {
                            // With suppression off, the exception thrown below is caught by the
                            // handler further down, so the resource lands in both
                            // NonDeletedResources and FailedResources before the rethrow.
                            NonDeletedResources.Add( r );
                            if ( SuppressRunException ) continue;
                            throw new ArgumentException( string.Format( "{0} has an invalid address", r ) );
                        }

                        // New and Committing reject Deleting, so such resources fail before any
                        // request is made. If Controller.Delete throws, the resource stays in
                        // Deleting, which accepts only Deleted and makes UpdateAsync
                        // short-circuit.
                        r.SetCollaborationState( CollaborationState.Deleting );
                        Controller.Delete( address );
                        r.SetCollaborationState( CollaborationState.Deleted );

                        DeletedResources.Add( r );
                    }
                    catch ( Exception exception )
                    {
                        // With SuppressRunException set, a failure is recorded and the loop goes
                        // on; otherwise it is rethrown.
                        AddFailedResource( r, exception );
                        if ( !SuppressRunException ) throw;
                    }
                }
                NotifyProgress( currentResource, resourceCount );
            }
            private ResourceList deletedResources = new ResourceList();
            private ResourceList nonDeletedResources = new ResourceList();
        }

        public class CheckFreshnessCommand : RestCommandBase
        {
            public CheckFreshnessCommand()
            {
                StackTrace = new StackTrace();
            }

            public ResourceList CheckPassededResources
            {
                get { return checkPassedResources; }
                set { checkPassedResources = value; }
            }

            public ResourceList CheckFailedResources
            {
                get { return checkFailedResources; }
                set { checkFailedResources = value; }
            }

            public ResourceList CheckMissingResources
            {
                get { return checkMissingResources; }
                set { checkMissingResources = value; }
            }

            protected override void InnerRun()
            {
                Resource[] resources = GetInputResources();

                int currentResource = 0;
                int resourceCount = resources.Length;
                foreach ( Resource r in resources )
                {
                    // update the progress meter
                    NotifyProgress( currentResource++, resourceCount );

                    try
                    {
                        // assert sane conditions
                        if ( Controller == null ) throw new NullReferenceException( "this.Controller" );
                        if ( r == null || r.Address == null ) throw new NullReferenceException( "r.Address" );

                        string src_addr = r.Address;
                        DateTime? lastModified = r.LastModified;

                        IRemoteCachable cacheableObject = r;
                        // A Document's freshness is judged on its Content's validators when it has
                        // Content; otherwise on the resource itself.
                        Document doc = r as Document;
                        // If the cast fails, or content is null, evaluate the original resource
                        if ( doc != null && doc.Content != null ) cacheableObject = doc.Content;

                        // a cacheable object without a last modified or an etag fails the check
                        if ( !cacheableObject.LastModified.HasValue && cacheableObject.ETag == null ) CheckFailedResources.Add( r );
                        try
                        {
                            // MissingResourceException from validation puts the resource into
                            // CheckMissingResources; any other exception falls through to the
                            // outer catch and FailedResources.
                            if ( Controller.ValidateFreshness( cacheableObject, true ) ) CheckPassededResources.Add( r );
                            else CheckFailedResources.Add( r );
                        }
                        catch ( MissingResourceException )
                        {
                            CheckMissingResources.Add( r );
                        }
                    }
                    catch ( Exception exception )
                    {
                        AddFailedResource( r, exception );
                        if ( !SuppressRunException ) throw exception;
                    }

                    // Progress is reported before and after each resource: with two resources the
                    // calls are 0, 1, 1, 2, and nothing further is reported after the loop.
                    NotifyProgress( currentResource, resourceCount );
                }
            }

            private ResourceList checkPassedResources = new ResourceList();
            private ResourceList checkFailedResources = new ResourceList();
            private ResourceList checkMissingResources = new ResourceList();
        }

        /// <summary>
        /// Download and CheckFreshnessCommand catch this type, and Download also an exception
        /// wrapping it, and treat it as the resource being absent rather than as an error.
        /// </summary>
        public class MissingResourceException : Exception
        {
            public MissingResourceException()
            {
            }
        }

        public class CommitCommand : RestCommandBase
        {
            /// <summary>
            /// Properties with public setters before the command was run so they can be bound.
            /// </summary>
            public ResourceList CommittedResources
            {
                get { return committedResources; }
                set { committedResources = value; }
            }

            private ResourceList committedResources = new ResourceList();

            protected virtual object Upload( string address, Resource r )
            {
                object dst = null;

                // Content is sent as raw bytes with its own MIME type and the result is the
                // resource itself, so the later UpdateFrom copies r onto itself; other resources
                // are posted and replaced by the controller's reply.
                if ( r is Content )
                {
                    Content c = (Content)r;
                    byte[] data = c.GetData();
                    if ( data == null ) throw new ArgumentNullException( "Content data" );
                    string mimeType = c.MimeType;
                    Controller.UploadData( address, data, mimeType );
                    dst = r;
                }
                else
                {
                    dst = Controller.Post( address, r );
                }

                return dst;
            }

            protected override void InnerRun()
            {
                Resource[] resources = GetInputResources();

                int currentResource = 0;
                int resourceCount = resources.Length;
                foreach ( Resource r in resources )
                {
                    NotifyProgress( currentResource++, resourceCount );

                    // I dont put this inside a try/catch because it wont throw
                    IUnitOfCollab unitOfCollab = r;
                    if ( unitOfCollab != null )
                        unitOfCollab.SetCollaborationState( CollaborationState.Committing );

                    try
                    {
                        object dst = null;

                        // A resource without an address is posted to its creation address; one
                        // with an address is sent to that address.
                        if ( string.IsNullOrEmpty( r.Address ) )
                        {
                            string address = r.AddressToCreate;
                            if ( address == null )
                            {
                                // fall back to the default creation address for known resource types
                                if ( r is Host ) address = "/workspaces/1/hosts/all/";
                                else if ( r is Job ) address = "/workspaces/1/jobs/all/";
                                else if ( r is Document ) address = "/workspaces/1/documents/all/";
                                else if ( r is Indicator ) address = "/workspaces/1/indicators/all/";
                            }

                            if ( string.IsNullOrEmpty( address ) ) throw new ArgumentException( string.Format( "\"{0}\" is an invalid creation address on {1}", address, r ) );

                            dst = Upload( address, r );
                        }
                        else
                        {
                            dst = Upload( r.Address, r );
                        }

                        // A null reply from Post makes UpdateFrom throw ArgumentNullException,
                        // which lands in the catch below.
                        r.UpdateFrom( dst );

                        if ( unitOfCollab != null )
                            unitOfCollab.SetCollaborationState( CollaborationState.UpToDate );

                        // populate the output with the resources that were committed
                        CommittedResources.Add( r );

                    }
                    catch ( Exception exception )
                    {
                        AddFailedResource( r, exception );
                        // On failure progress jumps to complete; with suppression on, the next
                        // iteration resets it to that resource's index.
                        NotifyProgress( resourceCount, resourceCount );

                        if ( !SuppressRunException )
                            throw exception;
                    }
                }

                NotifyProgress( currentResource, resourceCount );
            }
        }

        public class DocumentCommitCommand : RestCommandBase
        {
            Content docData;

            /// <summary>
            /// Properties with public setters before the command was run so they can be bound.
            /// </summary>
            public ResourceList CommittedResources
            {
                get { return committedResources; }
                set { committedResources = value; }
            }

            private ResourceList committedResources = new ResourceList();

            protected virtual object Upload( string address, Resource r )
            {
                object dst = null;

                if ( r is Content )
                {
                    Content c = (Content)r;
                    byte[] data = c.GetData();
                    if ( data == null ) throw new ArgumentNullException( "Content data" );
                    string mimeType = c.MimeType;
                    System.Net.WebHeaderCollection response = Controller.UploadData( address, data, mimeType );

                    if ( response != null )
                    {
                        // The Last-Modified header is parsed with DateTime.TryParse under the
                        // current culture, and a value it cannot read leaves LastModified
                        // unchanged; the ETag header is stored verbatim.
                        string utcLastModified = response["Last-Modified"];
                        if ( utcLastModified != null )
                        {
                            DateTime result = DateTime.MinValue;
                            if ( DateTime.TryParse( utcLastModified, out result ) )
                            {
                                r.LastModified = result;
                            }
                        }

                        string eTag = response["ETag"];
                        if ( eTag != null ) r.ETag = eTag;
                    }
                    dst = r;
                }
                else
                {
                    dst = Controller.Post( address, r );
                }

                return dst;
            }

            public Content DocData
            {
                get { return docData; }
                set { docData = value; }
            }

            /// <summary>
            /// A Document is committed in two uploads: its metadata first, then its content bytes
            /// to the content address named in the server's reply.
            /// </summary>
            protected override void InnerRun()
            {
                Resource[] resources = GetInputResources();

                int currentResource = 0;
                int resourceCount = resources.Length;
                foreach ( Resource r in resources )
                {
                    NotifyProgress( currentResource++, resourceCount );

                    try
                    {
                        IUnitOfCollab unitOfCollab = r;
                        if ( unitOfCollab != null )
                            unitOfCollab.SetCollaborationState( CollaborationState.Committing );

                        object dst = null;

                        if ( string.IsNullOrEmpty( r.Address ) )
                        {
                            // There is no per-type fallback here, so a resource without an address
                            // needs a non-empty AddressToCreate.
                            if ( string.IsNullOrEmpty( r.AddressToCreate ) ) throw new ArgumentException( string.Format( "\"{0}|' is an invalid creation address on {1}", r.AddressToCreate, r ) );
                            dst = Upload( r.AddressToCreate, r );
                        }
                        else
                        {
                            dst = Upload( r.Address, r );
                        }

                        Document sourceDocument = r as Document;
                        Document destinationDocument = dst as Document;

                        if ( sourceDocument != null &&
                             sourceDocument.Content != null &&
                             destinationDocument != null &&
                             destinationDocument.Content != null &&
                             !string.IsNullOrEmpty( destinationDocument.Content.Address ) )
                        {
                            // Content bytes are sent only when the server's returned document
                            // names a content address; a Document without Content commits metadata
                            // alone.
                            Upload( destinationDocument.Content.Address, sourceDocument.Content );
                        }

                        // The LastModified that the content upload recorded on the local content
                        // is carried onto the returned document's content before UpdateFrom copies
                        // the reply into r.
                        if ( sourceDocument != null && sourceDocument.Content != null &&
                             destinationDocument != null && destinationDocument.Content != null )
                            destinationDocument.Content.LastModified = sourceDocument.Content.LastModified;

                        r.UpdateFrom( dst );

                        if ( unitOfCollab != null )
                            unitOfCollab.SetCollaborationState( CollaborationState.UpToDate );

                        // obtain the freshness information
                        r.Update();
                        // refresh the data content
                        if ( sourceDocument != null && sourceDocument.Content != null )
                            sourceDocument.Content.Update( true );

                        // populate the output with the resources that were committed
                        CommittedResources.Add( r );
                    }
                    catch ( Exception exception )
                    {
                        AddFailedResource( r, exception );

                        // On failure the state is forced back to UpToDate, which Committing
                        // accepts, so a failed document commit does not stay in Committing.
                        IUnitOfCollab unitOfCollab = r;
                        if ( unitOfCollab != null )
                            unitOfCollab.SetCollaborationState( CollaborationState.UpToDate );

                        if ( !SuppressRunException )
                            throw exception;
                    }
                }

                NotifyProgress( currentResource, resourceCount );
            }
        }

        #region Class Fields/Properties

        /// <summary>
        /// Prefix map for the XML Schema and XML Schema instance namespaces, in the form that
        /// XmlSerializer.Serialize accepts.
        /// </summary>
        public static XmlSerializerNamespaces XmlNamespaces =
                    new XmlSerializerNamespaces( new[] {
                        new XmlQualifiedName( "xsd", "http://www.w3.org/2001/XMLSchema" ),
                        new XmlQualifiedName( "xsi", "http://www.w3.org/2001/XMLSchema-instance" )
                    } );

        public static Type[] KnownTypes = new Type[] {
            typeof( Status ),
            typeof( ServiceCatalog ),
            typeof( WorkspaceCatalog ),
            typeof( Workspace ),
            typeof( ControllerInfo ),
            typeof( Host ),
            typeof( HostContainer ),
            typeof( HostLibrary ),
            typeof( AuditResult ),
            typeof( SearchFolder ),
            typeof( Document ),
            typeof( LogEntry ),
            typeof( AuditTrail ),
            typeof( AuditResultLibrary ),
            typeof( SearchFolderLibrary ),
            typeof( DocumentLibrary ),
            typeof( Content ),
            typeof( SearchFolder ),
            typeof( SearchFolderContainer ),
            typeof( SearchResultContainer ),
            typeof( ResourceAttributeLibrary ),
            typeof( ResourceAttributeContainer ),
            typeof( ResourceAttribute ),
            typeof( JobLibrary ),
            typeof( JobContainer ),
            typeof( Job ),
            typeof( LabelAttribute ),
            typeof( PropertyAttribute ),
            typeof( AnalysisResult ),
            typeof( Quarizo.Web.Atom.Feed ),                       
            typeof( SearchTermContainer ),
            typeof( HostLibrary ),
            typeof( SearchFolderLibrary ),
            typeof( DocumentLibrary ),
            typeof( AuditResultLibrary ),
            typeof( AnalysisResultLibrary ),
            typeof( ResultSetLibrary ),
            typeof( QueueLibrary ),
            typeof( QueueContainer ),
            typeof( Queue ),
            typeof( QueuedJobLibrary ),
            typeof( QueuedJobContainer ),
            typeof( QueuedJob ),
            typeof( IndicatorLibrary ),
            typeof( IndicatorContainer ),
            typeof( Indicator ),
            typeof(IOCDatabase),
            typeof(IOCDatabase.Signature),
            typeof(IOCDatabase.SignatureList)
        };

        static BooleanSwitch DebugSetNeedsUpdating = new BooleanSwitch( "DebugSetNeedsUpdating", "Writes information about who set what resource stale", "False" );
        /// <summary>
        /// Read from application settings once, when the type initializes; later changes to the
        /// saved setting do not reach this field unless code assigns it.
        /// </summary>
        public static bool ResetAffectsContainersOnly = Quarizo.Properties.Settings.Default.ResourceResetAffectsContainersOnly;

        public static bool MissingRestControllerIsError = true;
        /// <summary>
        /// Read once from settings like the field above; ToString uses it to decide whether the
        /// address appears in the name.
        /// </summary>
        public static bool ShowAddressInName = Quarizo.Properties.Settings.Default.ResourceShowAddressInName;

        public static bool ConfirmDelete = Quarizo.Properties.Settings.Default.ConfirmDelete;

        /// <summary>Determines whether to enforce committing only fields flagged as dirty</summary>
        public static bool EnforceDirtyBeforeCommitting = true;

        #endregion Class Fields/Properties

        private VirtualPropertyCollection virtualProperties;
        private LinkList related;

        private DateTime created;
        private DateTime updated;
        private string author;
        private string updater;
        private string mimeType;

        /// <summary>
        /// NonSerialized applies to typeToMonitor alone; a Type value is left out of binary
        /// serialization.
        /// </summary>
        [NonSerialized]
        private Type typeToMonitor;
        private IResourceContainer container;
        private IRestController controller;
        private ResourceAttributeContainer attributes;
        private string opaqueData;
        private string proxyAddress;
        private DataFormat displayFormat;

        /// <summary>
        /// Set only through SetModified; nothing in this class clears it after an update.
        /// </summary>
        private bool modified = false;

        private string addressToRemove;

        /// <summary>
        /// A new instance starts in Unknown, which accepts any first transition in
        /// SetCollaborationState.
        /// </summary>
        private CollaborationState collaborationState = CollaborationState.Unknown;
    }
}
