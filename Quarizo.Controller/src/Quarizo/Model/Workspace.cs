using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

using Quarizo;

using Quarizo.Model;

namespace Quarizo.Model
{
    /// <summary>
    /// Represents a consistent set of data, driven by a particular job library, source library, and search.
    /// A workspace constitutes the data both the the engine and the GUI operates on.
    /// </summary>

    public class Workspace : NamedResource, IRestControllerBound
    {
        /// <summary>
        /// The default queue name is read once from application settings when the workspace is
        /// built, and it is never written back.
        /// </summary>
        [XmlIgnore]
        string defaultQueueName = Properties.Settings.Default.DefaultQueueName;
        /// <summary>
        /// Create a new workspace
        /// </summary>
        public Workspace()
        {

        }

        /// <summary>
        /// Called when workspace has been reset (same URI as previous).
        /// </summary>
        public event EventHandler WorkspaceReset;

        /// <summary>
        /// Forward the workspace reset event
        /// </summary>
        /// <param name="sender">Object relaying the workspace reset</param>
        /// <param name="e">Unused</param>
        protected virtual void OnWorkspaceReset(object sender, EventArgs e)
        {
            if (WorkspaceReset != null)
                WorkspaceReset(sender, e);
        }
        
        /// <summary>
        /// Hooks the Reset notification and calls OnWorkspaceReset
        /// </summary>
        /// <param name="rcea"></param>
        protected override void OnResourceChanged(ResourceCollaborationEventArgs rcea)
        {
            if (rcea.Notification == Notification.Reset)
            {
                // The reset event is raised before the base handler runs, so subscribers see the
                // workspace before the base class reacts to the same notification.
                OnWorkspaceReset(this, rcea);
            }

            base.OnResourceChanged(rcea);
        }

        /// <summary>
        /// Intercepts the controller set call so we can pass the controller onto
        /// all the libraries within this workspace
        /// </summary>
        public override IRestController Controller
        {
            get
            {
                return base.Controller;
            }
            set
            {
                base.Controller = value;
                // Setting the controller rebinds every library so they all talk through the same
                // controller as the workspace.
                BindToMyController(libraries);
            }
        }

        LibraryList libraries;

        /// <summary>
        /// Libraries associated with this workspace
        /// </summary>
        [XmlElement("libraries")]
        public virtual LibraryList Libraries
        {
            get { return libraries; }
            set {
                libraries = value;
                // Replacing the library list rebinds the new libraries to the current controller
                // straight away.
                BindToMyController(libraries);
            }
        }

        /// <summary>
        /// Represents a library list. Allows lookup of libraries by name.
        /// </summary>
        public class LibraryList : XmlList<Library>
        {
            /// <summary>
            /// Create a new library list
            /// </summary>
            public LibraryList()
                : base(new XmlSerializer(typeof(Resource), Resource.KnownTypes))
            {
                // Entries of unknown resource type are skipped instead of failing deserialization
                // of the whole list.
                SkipItemsOfUnknownType = true;
            }

            /// <summary>
            /// Retrieve library by name
            /// </summary>
            /// <param name="name">Name of desired library</param>
            /// <returns>Referenced library or null</returns>
            public Library this[string name]
            {
                get
                {
                    return Find(l => l.Name == name);
                }
            }
          
            /// <summary>
            /// Retrieve library by type
            /// </summary>
            /// <param name="type">Type of library to retrieve</param>
            /// <returns>Library matching argument or null</returns>

            public Library this[Type type]
            {
                get
                {
                    return Find(l =>
                    {
                        Type t = l.GetType();
                        // A library of a derived type also matches, and Find returns the first
                        // match in list order.
                        return t.IsSubclassOf(type) || t == type;
                    }
                    );
                }
            }
        }

        /// <summary>
        /// Retrieve library by type
        /// </summary>
        /// <param name="t">Type of library to retrieve</param>
        /// <returns>Referenced library or null</returns>

        public Library FindByType(Type t)
        {
            return Libraries[t];
        }

        /// <summary>
        /// Retrieve library by type
        /// </summary>
        /// <typeparam name="T">Type of library to retrieve</typeparam>
        /// <returns>Referenced library or null</returns>

        public T FindByType<T>() where T : Library
        {
            // If no library matches, FindByType returns null, and the cast leaves that null
            // unchanged.
            return (T)FindByType(typeof(T));
        }

        /// <summary>
        /// Update this workspace's contents based on the specified object
        /// </summary>
        /// <param name="result">Target result</param>
        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);

            Workspace workspace = result as Workspace;
            if (workspace == null)
                return;

            // These fields are assigned directly instead of through the setters, so the cached
            // library shortcuts are cleared here and looked up again from the new libraries.
            libraries = workspace.libraries;
            jobLibrary = null;
            attributeLibrary = null;
            queueLibrary = null;
            indicatorLibrary = null;
            queuedJobLibrary = null;
            hostLibrary = null;
            auditResultsLibrary = null;
            analysisResultLibrary = null;
            searchFolderLibrary = null;
            documentLibrary = null;
            search = workspace.search;
            bulkService = workspace.bulkService;
            BindToMyController(libraries);
        }

        /// <summary>
        /// Update this workspace
        /// </summary>
        /// <param name="force">If set, ignore local state and always clobber with remote state</param>
        public override void Update(bool force)
        {
            base.Update(force);
        }

        JobLibrary jobLibrary;

        /// <summary>
        /// Shortcut to get job library from this workspace
        /// </summary>
        public JobLibrary JobLibrary
        {
            get {
                // The result is cached only when the lookup succeeds, so a missing library is
                // looked up again on every access.
                if (jobLibrary == null)
                    jobLibrary = FindByType<JobLibrary>();
                
                return jobLibrary;
            }
        }

        ResourceAttributeLibrary attributeLibrary;

        /// <summary>
        /// Shortcut to get attribute library from the current workspace
        /// </summary>

        public ResourceAttributeLibrary AttributeLibrary
        {
            get
            {
                if (attributeLibrary == null)
                    attributeLibrary = FindByType<ResourceAttributeLibrary>();

                return attributeLibrary;
            }
        }
        QueueLibrary queueLibrary;

        /// <summary>
        /// Shortcut to get queue library from this workspace
        /// </summary>

        public QueueLibrary QueueLibrary
        {
            get
            {
                if (queueLibrary == null)
                {
                    queueLibrary = FindByType<QueueLibrary>();
                }

                return queueLibrary;
            }
        }

        IndicatorLibrary indicatorLibrary;

        /// <summary>
        /// Shortcut to get indicator library from this workspace
        /// </summary>
        public IndicatorLibrary IndicatorLibrary
        {
            get
            {
                if (indicatorLibrary == null)
                {
                    indicatorLibrary = FindByType<IndicatorLibrary>();
                }

                return indicatorLibrary;
            }
        }

        QueuedJobLibrary queuedJobLibrary;

        /// <summary>
        /// Shortcut to access library of queued jobs (scheduled jobs)
        /// </summary>
        public QueuedJobLibrary QueuedJobLibrary
        {
            get
            {
                if (queuedJobLibrary == null)
                {
                    queuedJobLibrary = FindByType<QueuedJobLibrary>();
                }

                return queuedJobLibrary;
            }
        }

        HostLibrary hostLibrary;

        /// <summary>
        /// Shortcut to get host library for this workspace
        /// </summary>
        public HostLibrary HostLibrary
        {
            get
            {
                if (hostLibrary == null)
                    hostLibrary = FindByType<HostLibrary>();

                return hostLibrary;
            }
        }

        AuditResultLibrary auditResultsLibrary;

        /// <summary>
        /// Shortcut to get audit result library for this workspace
        /// </summary>
        public AuditResultLibrary AuditResultLibrary
        {
            get
            {
                if (auditResultsLibrary == null)
                    auditResultsLibrary = FindByType<AuditResultLibrary>();

                return auditResultsLibrary;
            }
        }

        AnalysisResultLibrary analysisResultLibrary;

        /// <summary>
        /// Shortcut to get analysis result library for this workspace.
        /// </summary>
        public AnalysisResultLibrary AnalysisResultLibrary
        {
            get
            {
                if (analysisResultLibrary == null)
                    analysisResultLibrary = FindByType<AnalysisResultLibrary>();

                return analysisResultLibrary;
            }
        }

        SearchFolderLibrary searchFolderLibrary;

        /// <summary>
        /// Shortcut to search folder library in this workspace
        /// </summary>
        public SearchFolderLibrary SearchFolderLibrary
        {
            get
            {
                if (searchFolderLibrary == null)
                    searchFolderLibrary = FindByType<SearchFolderLibrary>();

                return searchFolderLibrary;
            }
        }

        DocumentLibrary documentLibrary;

        /// <summary>
        /// Shortcut to document library in this workspace
        /// </summary>
        public DocumentLibrary DocumentLibrary
        {
            get
            {
                if (documentLibrary == null)
                    documentLibrary = FindByType<DocumentLibrary>();
                return documentLibrary;
            }
        }

        SearchInfo search;

        /// <summary>
        /// Shared search object
        /// </summary>

        [XmlElement("search-ref")]
        public SearchInfo Search
        {
            get { return search; }
            set { search = value; }
        }

        /// <summary>
        /// Get search terms for the current search info
        /// </summary>
        /// <returns>SearchTerms for this search info</returns>
        public SearchTermContainer GetSearchTerms()
        {
            if (Search == null) return null;
            if (Search.TermsAddress == null) return null;

            //Note: if the TermsAddress is not an absolute reference, then we need
            // to perform a manual conversion to a full URI so they can be successfully retrieved.
            string address = Search.TermsAddress;
            // A terms address without a leading slash is treated as relative to this workspace.
            // For example, Address "/ws/1" with "terms" becomes "/ws/1terms/", with no separator
            // added between the two parts.
            if (!address.StartsWith("/"))
            {
                address = string.Format("{0}{1}/",this.Address, address);
            }
            object result = Controller.Get(address, typeof(SearchTermContainer));
            
            // A result of any other type is discarded and null is returned.
            if (result != null)
                if (result is SearchTermContainer)
                    return result as SearchTermContainer;
            return null;
        }

        Identity bulkService;

        /// <summary>
        /// Resource pointing to the bulk service for this workspace
        /// </summary>

        [XmlElement("bulkservice-ref")]
        public Identity BulkService
        {
            get { return bulkService; }
            set { bulkService = value; }
        }

        /// <summary>
        /// Get the service operation address
        /// </summary>
        /// <returns>Operation address</returns>
        protected virtual string GetLinkServiceUrl()
        {
            // All bulk link operations depend on the bulk service reference supplied by the
            // server.
            if (BulkService == null)
                throw new ApplicationException("Bulk Service is not available");

            return BulkService.Address;
        }

        /// <summary>
        /// Check which resources in a group belong to a particular container
        /// </summary>
        /// <param name="container">Container to connect</param>
        /// <param name="resources">Resource collection</param>
        /// <returns>Link transaction containing results</returns>

        public LinkTransaction BulkCheckExistsInContainer(IAddressable container,IEnumerable resources)
        {
            // The verb "exists" asks the bulk service to report membership without changing the
            // container.
            LinkTransaction lt = LinkTransaction.Create(container, "exists", resources );

            object result = Controller.Post(GetLinkServiceUrl(),lt);

            // The cast throws if the service replies with anything other than a LinkTransaction.
            return (LinkTransaction)result;
        }

        /// <summary>
        /// Add a resource group to a container
        /// </summary>
        /// <param name="container">Container to add to</param>
        /// <param name="resources">Resources to add to container</param>
        /// <returns>Link transaction containing results</returns>
        public LinkTransaction BulkAddToContainer(IAddressable container, IEnumerable resources)
        {
            LinkTransaction lt = LinkTransaction.Create(container, "add", resources);

            object result = Controller.Post(GetLinkServiceUrl(),lt);

            return (LinkTransaction)result;            
        }

        /// <summary>
        /// Remove a resource group from a container
        /// </summary>
        /// <param name="container">Container to remove from</param>
        /// <param name="resources">Resources to remove from container</param>
        /// <returns>Link transaction containing results</returns>

        public LinkTransaction BulkRemoveFromContainer(IAddressable container, IEnumerable resources)
        {
            LinkTransaction lt = LinkTransaction.Create(container, "remove", resources);

            object result = Controller.Post(GetLinkServiceUrl(),lt);

            return (LinkTransaction)result;                        
        }

        /// <summary>
        /// Name of the default queue
        /// </summary>
        public string DefaultQueueName
        {
            get { return defaultQueueName; }
        }

        /// <summary>
        /// Run a job via the default queue
        /// </summary>
        /// <param name="job">Job to run</param>
        /// <returns>Queued job instance created to run specified job</returns>

        public QueuedJob RunJobImmediately(Job job)
        {
            QueuedJob queuedJob = CreateDefaultQueuedJob(job);

            queuedJob.Commit();
            
            return queuedJob;
        }

        /// <summary>
        /// Create queued job using the default queue
        /// </summary>
        /// <param name="job">Job to commit</param>
        /// <returns>New queued job resource</returns>

        public QueuedJob CreateDefaultQueuedJob(Job job)
        {
            // The queue list is loaded on demand the first time a default queued job is needed.
            if (QueueLibrary.AllResources.Items == null)
            {
                QueueLibrary.AllResources.Update();
            }

            Queue runImmediatelyQueue = QueueLibrary.AllResources.GetByDistinguishedName<Queue>(DefaultQueueName);

            // Without the default queue there is nowhere to run the job, so this fails instead of
            // returning null.
            if (runImmediatelyQueue == null)
                throw new ApplicationException(string.Format("Cannot find default queue \"{0}\"", DefaultQueueName));


            // A job run through the default queue never recurs.
            return CreateQueuedJob(job, runImmediatelyQueue, false);
        }

        /// <summary>
        /// Initialize a new queued job resource
        /// </summary>
        /// <param name="job">Job to commit</param>
        /// <param name="queue">Queue to use for commit</param>
        /// <param name="recur">If set, this job will recur</param>
        /// <returns>Queued job resource</returns>

        public QueuedJob CreateQueuedJob(Job job, Queue queue,bool recur)
        {

            // Each level is loaded on demand and then checked again, so a failed load throws here
            // instead of failing later inside Create.
            if (QueuedJobLibrary.AllResources == null)
                QueuedJobLibrary.Update();

            if (QueuedJobLibrary.AllResources == null)
                throw new ArgumentNullException("this.QueuedJobLibrary.AllResources");

            if (QueuedJobLibrary.AllResources.Items == null)
                QueuedJobLibrary.AllResources.Update();

            if (QueuedJobLibrary.AllResources.Items == null)
                throw new ArgumentNullException("this.QueuedJobLibrary.AllResources.Items");

            if (QueuedJobLibrary.AllResources == null)
                QueuedJobLibrary.Update(true);

            // The queued job is only created locally here, and it is not committed.
            QueuedJob queuedJob = (QueuedJob)QueuedJobLibrary.AllResources.Create();

            queuedJob.Queue = queue;
            queuedJob.Job = job;
            queuedJob.Recur = recur;

            // This compares against the literal queue name "Run Immediately" and not
            // DefaultQueueName. A one-off job on that queue is named, for example, "Backup (Run
            // Once)".
            if (queue.Name == "Run Immediately" && !recur)
                queuedJob.Name = string.Format("{0} ({1})", job.Name, "Run Once");
            else
                queuedJob.Name = string.Format("{0} ({1})", job.Name, queue.Name);

            return queuedJob;
        }


        /// <summary>
        /// Validate job parameters and properties against prior to performing an Add or Edit of the job.
        /// </summary>
        /// <param name="job">Job to be validated.</param>
        /// <param name="commitCompletedHandler">Handler to be hooked-up when committing is required</param>
        /// <param name="errorHandler">Handler to be used for signaling errors</param>
        /// <param name="warningMessages">Accumulates warning messages Collection, pass null if not needed</param>
        public bool ValidateAndCommitJob(Job job, EventHandler commitCompletedHandler, ErrorEventHandler errorHandler, List<string> warningMessages, bool validateForScheduling)
        {
            // Validate and Commit the Job

            //
            // Validate the Input Selector
            //

            ResourceSelector resourceSelector = job.InputSelector;
            Script script = job.Script;

            // These input and script checks only apply when validateForScheduling is set, and each
            // one returns at the first failure.
            if (validateForScheduling && (resourceSelector == null || resourceSelector.AddressList == null || resourceSelector.AddressList.Count <= 0))
            {
                if (errorHandler != null)
                    errorHandler(this, new ErrorEventArgs(new ApplicationException(string.Format("Please specify one or more inputs to {0}", job))));
                return false;
            }

            //
            // Validate if a script exists with commands.
            //

            if (validateForScheduling && script == null)
            {
                if (errorHandler != null)
                    errorHandler(this, new ErrorEventArgs(new ApplicationException(string.Format("Please specify one or more commands in {0}", job))));
                return false;
            }

            //
            // Validate if a script exists with command instances.
            //
            if (validateForScheduling && job.Script != null && job.Script.CommandList != null && job.Script.CommandList.Count < 1)
            {
                if (errorHandler != null)
                  errorHandler(this, new ErrorEventArgs(new ApplicationException("At least one input is required.")));
                return false;
            }     

            List<String> errmsgs = new List<string>();

            //
            // Commit the Job if valid
            //
            if (job.CanCommitPropCheck(errmsgs))
            {
                if (commitCompletedHandler != null)
                {
                    // A commit is skipped when the job is already up to date or cannot be
                    // committed, yet the method still goes on to report success.
                    if ((job.CollaborationState != CollaborationState.UpToDate) && (job.CanCommit))
                    {
                        // The handler is attached before CommitAsync starts, so a quick completion
                        // is not missed. It is never detached, so repeated calls stack handlers on
                        // the same job.
                        job.CommitCompleted += commitCompletedHandler;
                        job.CommitAsync();
                    }
                }
                else
                {
                    if ((job.CollaborationState != CollaborationState.UpToDate) && (job.CanCommit))
                        job.Commit();
                }
            }
            else
            {
                // The Job is Invalid, so save any reason for the scaler to report to the user.
                if (errorHandler != null)
                {
                    errorHandler(this, new ErrorEventArgs(new System.ApplicationException(CollectionUtils.Join(errmsgs, System.Environment.NewLine))));
                }
                return false;
            }

            // Messages collected by a successful property check are passed back to the caller as
            // warnings.
            if (warningMessages != null)
                warningMessages.AddRange(errmsgs);

            if (validateForScheduling)
            {
                // When scheduling, any warning counts as failure even though the job may already
                // have been committed.
                return (errmsgs.Count == 0);
            }

            //Validated and committed.
            return true;
        }
    }
}
