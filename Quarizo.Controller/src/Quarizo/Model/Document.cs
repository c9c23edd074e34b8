/*
 * Models a stored document resource: its content type, binary content, audit results, status, host
 * and derived-from links, plus search data and UI flags. Assigning a new Content raises
 * ContentChanging and ContentChanged. The constructor hooks ContentChanged and ControllerChanged
 * so that the child objects are bound to the document's controller whenever either changes.
 * UpdateFrom copies fields from a fetched Document, disposes the old content, rebinds the children
 * and caches the content length once. The relation names "derived_from" and "host" are claimed by
 * IsRelatedResource and filled by SetRelatedResource. Commits run through a DocumentCommitCommand,
 * either directly or in the background with completion events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Data.Sql;
using System.Xml.Schema;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace Quarizo.Model
{
    [Serializable]
    [DisplayAttribute(SingularNoun = "document", ImageKey = "document")]
    [DisplayAttribute(Context = "reference", SingularNoun = "document (shortcut)", ImageKey = "document-ref")]
    [DataFormatAttribute(VendorScopedSubType = "document")]
    [DisplayAttribute(Context = "dirty", SingularNoun = "document (needs refreshing)", ImageKey = "document-dirty")]
    [DisplayAttribute(Context = "dirtyreference", SingularNoun = "document (shortcut, needs refreshing)", ImageKey = "document-dirtyref")]
    public class Document : NamedResource, ITimeStamped, IInputDocumentListUser, IHostUser, ISearchHitUser
    {
        /// <summary>
        /// Set only by SetRelatedResource. It holds a placeholder named "[Document Unavailable]"
        /// when no resource was supplied for "derived_from".
        /// </summary>
        private Document derivedFromDocument;
        private IssueList issues;
        private string contentType;
        private string generator;
        private AuditResultContainer auditResults;
        private Content content;
        private List<Document> inputDocuments;
        private Host host;
        private Status status;
        private Identity fromSearch;
        private SearchHitInfo searchHit;
        /// <summary>
        /// -1 means the length has not been read yet. UpdateFrom fills it from the content only
        /// while it is -1, and nothing else here changes it.
        /// </summary>
        private long contentLengthInBytes = -1;

        public Document()
        {
            // These subscriptions tie child binding to controller and content changes; both
            // handlers call BindToMyController with the current children.
            this.ControllerChanged += new EventHandler(Document_ControllerChanged);
            this.ContentChanged += new EventHandler(Document_ContentChanged);
        }

        /// <summary>
        /// Uploads the content to this document. Also, sets mimeType as the contentType for the current document.
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="mimeType"></param>
        public void UploadContent(string localPath, string mimeType)
        {
            // The content type is changed and committed on the document only when it differs, and
            // this happens before the bytes are stored.
            if (this.ContentType != mimeType)
            {
                this.ContentType = mimeType;
                this.Commit(true);
            }

            // Reads the whole file into memory and hands the bytes to Content. Content must
            // already be set, because this method does not create it.
            this.Content.SetData(File.ReadAllBytes(localPath));
            this.Content.Commit(true);
        }

        public override bool DataEquals(object obj)
        {
            Document document = obj as Document;

            if (document == null)
                return false;

            // Besides the base comparison, only the content type is compared, using ordinal,
            // case-sensitive string equality. Two documents with different content or audit
            // results can still be data-equal.
            return base.DataEquals(obj) && this.contentType == document.contentType;
        }

        #region synthesized references/relationships

        /// <summary>
        /// Gets a reference to the document from which this document was derived from.  This will
        /// be null if this document was not derived from another document, i.e., it was independently minted.
        /// </summary>
        [DisplayAttribute(SingularNoun = "Derived From",
        Priority = 2, Weight = 1.0f,
        ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
        TypeConverterString = "Quarizo.DocumentSummaryTypeConverter,Quarizo.Foundation.UI")]
        [XmlIgnore]
        public Document DerivedFromDocument
        {
            get
            {
                return this.derivedFromDocument;
            }
        }

        protected override bool IsRelatedResource(string rel)
        {
            switch (rel)
            {
                // Both of these should be 1:1 cardinality, so as long as
                // we start by 'creating' them as ZERO BOUND, then we can always map them to
                // specific references/relationships
                case "derived_from":
                case "host":
                    return true;
            }

            // Any other relation name falls back to the base class.
            return base.IsRelatedResource(rel);
        }

        protected override void SetRelatedResource(string rel, Resource r)
        {
            switch (rel)
            {
                case "derived_from":
                    // A missing related document is replaced by an unsaved placeholder, so
                    // DerivedFromDocument is not null after this relation is set. A resource of
                    // another type yields null through the as cast.
                    if (r == null)
                    {
                        this.derivedFromDocument = new Document();
                        this.derivedFromDocument.Name = "[Document Unavailable]";
                    }
                    else
                    {
                        this.derivedFromDocument = r as Document;
                    }
                    break;
                case "host":
                    // Unlike derived_from, the host goes through the Host property, so
                    // PropertyChanging and PropertyChanged fire. A resource that is not a Host
                    // makes the cast throw InvalidCastException.
                    if (r == null)
                    {
                        this.Host = new Host();
                        this.Host.Name = "[Host Unavailable]";
                    }
                    else
                    {
                        this.Host = (Host)r;
                    }
                    break;
            }
            // The base class receives the original argument, including null, and not the
            // placeholder.
            base.SetRelatedResource(rel, r);
        }
        #endregion

        void Document_ContentChanged(object sender, EventArgs e)
        {
            // Binds the new content to this document's controller. When content was cleared, the
            // array holds null and is passed through unchanged.
            this.BindToMyController(new object[] { this.content });

            if (this.Content != null)
            {
                // Content with no MIME type of its own inherits the document's ContentType; an
                // existing MIME type is never overwritten.
                if (this.Content.MimeType == null)
                    this.Content.MimeType = this.ContentType;
            }
            
        }

        void Document_ControllerChanged(object sender, EventArgs e)
        {
            // When the controller changes, audit results, content and host are rebound so they
            // work with the same controller as the document. Status is not in this list, unlike in
            // UpdateFrom.
            this.BindToMyController(new object[] { this.auditResults, this.content, this.host });
        }

        #region runtimedata

        [Browsable(false)]
        [XmlIgnore]
        public IssueList Issues
        {
            get { return this.issues; }
            set { this.issues = value; }
        }
        #endregion

        #region markup internal events

        /// <summary>
        /// Raised when the markup has changed.
        /// </summary>
        public event EventHandler MarkupChanged;

        /// <summary>
        /// Raises the markupchanged event.
        /// </summary>
        protected virtual void OnMarkupChanged()
        {
            // The delegate is copied to a local before the check, so a handler removed on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            // The other raisers use the same pattern.
            EventHandler v = this.MarkupChanged;

            if (v != null)
                v(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised before the markup changes.
        /// </summary>
        public event EventHandler MarkupChanging;

        /// <summary>
        /// Raises the MarkupChanging event.
        /// </summary>
        protected virtual void OnMarkupChanging()
        {
            EventHandler v = this.MarkupChanging;

            if (v != null)
                v(this, EventArgs.Empty);
        }

        #endregion

        #region properties

        [XmlElement("content_type")]
        [ReadOnly(true)]
        [Category("Document")]
        public string ContentType
        {
            get
            {
                return this.contentType;
            }
            set
            {
                // ContentTypeChanged fires on every assignment, even when the value is unchanged,
                // and that includes each UpdateFrom call.
                this.contentType = value;
                this.OnContentTypeChanged();
            }
        }

        #endregion

        #region type changed event handlers

        public event EventHandler ContentTypeChanged;

        /// <summary>
        /// Raises the ContentTypeChanged event.
        /// </summary>
        protected virtual void OnContentTypeChanged()
        {
            EventHandler v = this.ContentTypeChanged;

            if (v != null)
                v(this, EventArgs.Empty);
        }

        #endregion

        #region Property Generator

        /// <summary>
        /// Gets or sets the generator element.
        /// </summary>
        /// <value>
        /// The generator.
        /// </value>
        [ReadOnly(true)]
        [XmlIgnore]
        [Category("Document")]
        public string Generator
        {
            get
            {
                return this.generator;
            }
            set
            {
                this.generator = value;
            }
        }

        #endregion

        #region Property Audits
        /// <summary>
        /// Gets the audits associated with this document.
        /// </summary>
        /// <value>The audits.</value>
        [DisplayAttribute(SingularNoun = "Related Audits",
        Priority = 1, Weight = 1.0f,
        ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
        TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI")]
        [ReadOnly(true)]
        [XmlElement("auditresults")]
        public AuditResultContainer AuditResults
        {
            get
            {
                return this.auditResults;
            }
            set
            {
                this.auditResults = value;
            }
        }
        #endregion

        #region Property ContentLengthInBytes

        /// <summary>
        /// Gets the length, in bytes, of the document's main binary content.
        /// </summary>
        /// <value>The length, in bytes, of the document's main binary content.</value>
        [DisplayAttribute(SingularNoun = "Size", Priority = 2, ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI", TypeConverterString = "Quarizo.SizeInBytesTypeConverter,Quarizo.Foundation.UI")]
        public long ContentLengthInBytes
        {
            get
            {
                return this.contentLengthInBytes;
            }
        }

        #endregion

        #region property Content

        /// <summary>
        /// Gets or sets the document's binary content.
        /// </summary>
        [Browsable(false)]
        [XmlElement("content")]
        [ReadOnly(true)]
        public Content Content
        {
            get
            {
                return this.content;
            }
            set
            {
                // Reassigning the same instance raises no events, so Document_ContentChanged runs
                // only for a real change.
                if (this.content == value)
                    return;

                // ContentChanging fires while the old content is still in place. ContentChanged
                // fires after the swap, and that is when the constructor's handler binds the new
                // content.
                this.OnContentChanging();
                this.content = value;
                this.OnContentChanged();
            }
        }

        #endregion

        #region Content internal events

        /// <summary>
        /// Raised after the content has changed.
        /// </summary>
        public event EventHandler ContentChanged;

        /// <summary>
        /// Raises the ContentChanged event.
        /// </summary>
        protected virtual void OnContentChanged()
        {
            EventHandler v = this.ContentChanged;

            if (v != null)
                v(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised before the content changes.
        /// </summary>
        public event EventHandler ContentChanging;

        /// <summary>
        /// Raises the ContentChanging event.
        /// </summary>
        protected virtual void OnContentChanging()
        {
            EventHandler v = this.ContentChanging;

            if (v != null)
                v(this, EventArgs.Empty);
        }

        #endregion

        #region Status
        /// <summary>
        /// Gets or sets the status container.
        /// </summary>
        [XmlElement("status")]
        [DisplayAttribute(SingularNoun = "Status", Priority = 1,
        TypeConverterString = "Quarizo.StatusTypeConverter,Quarizo.Foundation.UI",
        ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI")]
        public Status Status
        {
            get { return this.status; }
            set { this.status = value; }
        }
        #endregion

        #region ResourceCommitCommand forwarding

        public void CommitDocument()
        {
            // Runs the commit synchronously with this document as its only input and
            // SuppressRunException set. Unlike the asynchronous path, this method does not read
            // the command's Exception or its resource lists.
            Resource.DocumentCommitCommand documentCommitCommand = new Resource.DocumentCommitCommand();
            documentCommitCommand.Controller = this.Controller;
            documentCommitCommand.AddInputResource(this);
            documentCommitCommand.SuppressRunException = true;
            documentCommitCommand.Run();
        }

        public void CommitDocumentAsync()
        {
            Resource.DocumentCommitCommand documentCommitCommand = new Resource.DocumentCommitCommand();
            // The completion handler is attached before StartRun so that a quick completion is not
            // missed.
            documentCommitCommand.RunCompleted += documentCommitCommand_RunCompleted;
            documentCommitCommand.Controller = this.Controller;
            documentCommitCommand.AddInputResource(this);
            documentCommitCommand.SuppressRunException = true;
            documentCommitCommand.StartRun();
        }

        void documentCommitCommand_RunCompleted(object sender, EventArgs e)
        {
            Resource.DocumentCommitCommand dcc = (Resource.DocumentCommitCommand)sender;

            // in turn fire the resource's events.
            CommitAsyncEventArgs caea = new CommitAsyncEventArgs();
            // The command's exception, committed and failed resources and collaboration context
            // are copied, so listeners see the outcome without holding the command.
            caea.Exception = dcc.Exception;
            caea.CommittedResources = dcc.CommittedResources;
            caea.FailedResources = dcc.FailedResources;
            caea.CollabContext = dcc.CollabContext;

            this.OnCommitCompleted(caea);

            // An update-completed notice with Commited set follows only when the commit did not
            // fail; a failed commit raises only OnCommitCompleted.
            if (!caea.HasFailed)
            {
                UpdateAsyncEventArgs uaea = new UpdateAsyncEventArgs();
                uaea.Commited = true;
                this.OnUpdateCompleted(uaea);
            }
        }
        #endregion

        #region Resource Encapsulation
        /// <summary>
        /// Synchronizes the resource encapsulated by this type with the resource on the store asynchronously.
        /// </summary>
        /// <param name="readThrough">if set to <c>true</c> [read through].</param>
        public override void UpdateAsync(bool readThrough)
        {
            // Adds nothing to the base behaviour.
            base.UpdateAsync(readThrough);
        }

        /// <summary>
        /// Takes the public properties of the UpdateResult object and sets them to this instance.
        /// </summary>
        /// <param name="result">The result.</param>
        public override void UpdateFrom(object result)
        {
            // Base fields are copied first. A result that is not a Document stops here and leaves
            // the document-specific fields untouched.
            base.UpdateFrom(result);

            // Now, look for additional information from the result passed in directed at the main
            // object for this instance.
            Document document = result as Document;

            if (document == null)
                return;

            // First, take care of our ContextType
            this.ContentType = document.ContentType;

            // From here to the length check, fields are copied from the fetched document.
            // ContentType raises ContentTypeChanged, and Content goes through its setter, which
            // raises the content events and binds it. AuditResults and Status are assigned
            // directly, then all three children are bound to the controller. The old content is
            // disposed first when it implements IDisposable.
            if (this.Content != null)
                if (this.Content is IDisposable)
                    ((IDisposable)this.Content).Dispose();

            // Next, copy the href of the document content (if any)
            this.Content = document.Content;

            // Next, copy the href to the audits
            this.AuditResults = document.AuditResults;

            // Then, copy the href of the Status container.

            this.Status = document.Status;

            // Now turn around and...
            this.BindToMyController(new object[] { this.Content, this.AuditResults, this.Status });

            // Update convenience properties
            if (this.Content != null && this.ContentLengthInBytes == -1)
            {
                // The length is read only while the cached value is -1, so it reflects the first
                // content seen here. For example, if the first update caches 2048, a later update
                // with different content keeps 2048.
                this.contentLengthInBytes = this.Content.GetLengthInBytes(false);
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsGridable
        {
            // True for every document.
            get { return true; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsSingleRecordDoc
        {
            get
            {
                if (this.Content == null)
                    return false;
                if (this.DisplayName == null)
                    return false;

                // Both checks are ordinal, case-sensitive substring tests on DisplayName, so a
                // name containing "HostAudit" does not match. A document without content is never
                // a single-record document.
                return this.DisplayName.Contains("w32system") || this.DisplayName.Contains("hostaudit");
            }
        }
        [Browsable(false)]
        [XmlIgnore]
        public bool IsIssueDoc
        {
            get
            {
                if (this.Content == null)
                    return false;
                if (this.DisplayName == null)
                    return false;

                // Same rule as IsSingleRecordDoc, but it matches the substring "issues.xml"
                // anywhere in DisplayName.
                return DisplayName.Contains("issues.xml");
            }

        }
        [XmlIgnore]
        [Browsable(false)]
        public List<Document> InputDocuments
        {
            get { return this.inputDocuments; }
            set { this.inputDocuments = value; }
        }
        [XmlIgnore]
        [DisplayAttribute(SingularNoun = "Host",
        Priority = 2, Weight = 1.0f,
        ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
        TypeConverterString = "Quarizo.HostSummaryTypeConverter,Quarizo.Foundation.UI")]
        public Host Host
        {
            get
            {
                return this.host;
            }
            set
            {
                // Change events fire only for a different reference; assigning the same host does
                // nothing.
                if (value != this.host)
                {
                    this.OnPropertyChanging("Host");
                    this.host = value;
                    this.OnPropertyChanged("Host");
                }
            }
        }

        [Browsable(false)]
        public Identity FromSearch
        {
            get { return this.fromSearch; }
            set { this.fromSearch = value; }
        }

        [Display(Context = "SearchFolderResourceView", SingularNoun = "Hits", Priority = 1, Weight = 1.0f,
   ColumnTypeString = "Quarizo.UI.SearchHitsLinkColumn,Quarizo.Foundation.UI",
   TypeConverterString = "Quarizo.ResourceContainerConcatNamesTypeConverter,Quarizo.Foundation.UI")]        
        public SearchHitInfo SearchHit
        {
            get { return this.searchHit; }
            set { this.searchHit = value; }
        }

        #endregion

    }
}
