/*
 * Job is a named resource that pairs a Script with an input ResourceSelector. It owns three child
 * containers: result sets, queued jobs and failed input hosts. The constructor wires change events
 * so that replacing the controller or any of these containers re-binds them to this job's
 * controller through BindToMyController. UpdateFrom copies another job's state through the
 * property setters, and those setters fire the same events. The result sets serve both as display
 * children and as the default container. JobLibrary creates jobs from a name, input, script and
 * optional type, and marks each new job as New.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Collections;

namespace Quarizo.Model
{
    [Quarizo.Display( SingularNoun = "job", PluralNoun = "jobs", ImageKey = "job")]
    [Quarizo.Display( Context = "dirty", SingularNoun = "job (dirty)", ImageKey = "job-dirty")]
    [Quarizo.Display( Context = "reference", SingularNoun = "job (shortcut)", ImageKey = "job-ref")]
    [Quarizo.Display( Context = "dirtyreference", SingularNoun = "job (shortcut, needs refreshing)", ImageKey = "job-dirtyref")]
    [Quarizo.DataFormat(VendorScopedSubType="job")]
    [XmlRoot("job")]
    public class Job : NamedResource, IContentable, IDisplayable, IProvideDefaultContainer
    {
        /// <summary>
        /// Each DataFormat is built once per type from a sub-type name, and the public properties
        /// expose only its MIME type.
        /// </summary>
        private static DataFormat JobWithAuditScript = new DataFormat("job.audit");
        public static string JobWithAuditScriptMimeType { get { return JobWithAuditScript.MimeType; } }
        private static DataFormat JobWithAnalysisScript = new DataFormat("job.analysis");
        public static string JobWithAnalysisScriptMimeType { get { return JobWithAnalysisScript.MimeType; } }
        private static DataFormat JobWithIndicatorScript = new DataFormat("job.indicator");
        public static string JobWithIndicatorScriptMimeType { get { return JobWithIndicatorScript.MimeType; } }
        /// <summary>
        /// The setting is read once, when the type is first initialized, so later changes to the
        /// setting do not reach this field, though code can assign it directly.
        /// </summary>
        public static int JobResultPollingFrequency = Quarizo.Properties.Settings.Default.JobResultPollingFrequency;

        public Job() 
        {
            // ResultsChanged shares the controller handler, so replacing Results re-binds all five
            // members, not just the new results.
            ControllerChanged += Job_ControllerChanged;
            ResultsChanged += Job_ControllerChanged;
            // These two handlers each re-bind only their own container.
            QueuedJobsChanged += Job_QueuedJobsChanged;
            FailedHostsChanged += Job_FailedHostsChanged;
        }

        private void Job_FailedHostsChanged(object sender, EventArgs e)
        {
            BindToMyController(FailedHosts);
        }

        private string jobType;
        [XmlElement("job_type")]
        public string JobType
        {
            get
            {
                // While jobType is null the getter falls back to OpaqueData, and assigning null
                // later restores that fallback.
                if( null == jobType ) 
                    return OpaqueData;
                return jobType;
            }

            set
            {
                jobType = value;
            }
        }

        private void Job_QueuedJobsChanged(object sender, EventArgs e)
        {
            BindToMyController(queuedJobs);
        }

        public override IEnumerable<IUpdatableAsync> EnumUpdatableAsyncs()
        {
            // Yields the three containers in this order, whatever their current values are, null
            // included.
            yield return Results;
            yield return QueuedJobs;
            yield return FailedHosts;            
        }

        private void Job_ControllerChanged(object sender, EventArgs e)
        {
            // Binds results, the input selector, queued jobs, the script and the failed hosts to
            // this job's controller. This runs on a controller change and on every Results
            // assignment.
            BindToMyController(results, InputSelector, queuedJobs, script, FailedHosts);
        }
        
        private Script script;
        [XmlElement( "script")]
        [ReadOnly(true)]
        [RequiredForCommit]
        [Category("Job")]
        public Script Script
        {
            get { return script; }
            // Unlike InputSelector, this setter raises no change events.
            set { script = value; }
        }

        private ResourceSelector inputSelector;
        [Category("Job")]
        [XmlElement( "input")]
        [ReadOnly(true)]
        [RequiredForCommit]
        public ResourceSelector InputSelector
        {
            get { return inputSelector; }
            set {
                // The check uses reference identity, so reassigning the same instance raises
                // nothing, while a distinct but equal selector raises both PropertyChanging and
                // PropertyChanged.
                if (!Object.ReferenceEquals(value, inputSelector)) {
                    OnPropertyChanging("InputSelector");
                    inputSelector = value;
                    OnPropertyChanged("InputSelector");
                }
            }
        }

        private ResultSetContainer results;

        [Quarizo.Display(
            SingularNoun = "Result Sets",
            Priority = 1,
            Weight = 1.0f,
            ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI",
            TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI")]
        [XmlElement("resultsets")]
        public ResultSetContainer Results
        {
            get { return results; }
            set {
                // ResultsChanged is raised on every set, even for the same instance, and that
                // triggers a full re-bind through Job_ControllerChanged.
                results = value;
                OnResultsChanged();
            }
        }

        public event EventHandler ResultsChanged;
        protected virtual void OnResultsChanged()
        {
            EventHandler handler = ResultsChanged;
            if( null == handler ) return;
            handler( this, EventArgs.Empty );
        }   

        public override void UpdateFrom(object result)
        {
            // The base state is copied first. If result is not a Job, only that base copy happens.
            base.UpdateFrom(result);
            Job job = result as Job;
            if (null == job) return;
            // Reading job.JobType goes through the source's getter, so a source with no type of
            // its own passes its OpaqueData here.
            JobType = job.JobType;
            // Each of these setters raises its change event, so the copied containers are re-bound
            // to this job's controller rather than the source's.
            Results = job.results;
            InputSelector = job.InputSelector;
            Script = job.script;
            QueuedJobs = job.queuedJobs;
            FailedHosts = job.failedHosts;
        }

        public override bool CanCommitPropCheck(IList invalidProps)
        {
            // Without a Script the job cannot be committed, and no validation runs.
            if( null == Script ) return false;

            // If invalidProps is null, a local list is used, so whatever is collected there is not
            // visible to the caller.
            if( null == invalidProps ) invalidProps = new List<string>();
            Quarizo.Validator validator = new Quarizo.Validator(invalidProps);
            // validator.Validate is handed to Script.Apply, with invalidProps wired into the
            // Validator. This method returns true no matter what gets added to that list.
            Script.Apply<IValidatable>( validator.Validate );

            return true;
        }     

        public override bool DataEquals(object obj)
        {
            Job job = obj as Job;
            if (null == job) return false;

            // Script and InputSelector are compared with ==, which is reference equality unless
            // those types overload the operator. The job type and the containers are not compared.
            return base.DataEquals(obj) &&
                this.Script == job.Script &&
                this.InputSelector == job.InputSelector;
        }

        HostContainer failedHosts;
        [XmlElement("failed_input_hosts")]
        public HostContainer FailedHosts
        {
            get { return failedHosts; }
            set
            {
                // Changing fires while the old container is still in place, and Changed fires
                // after the swap, even if the same instance is assigned.
                OnFailedHostsChanging();
                failedHosts = value;
                OnFailedHostsChanged();
            }
        }

        public event EventHandler FailedHostsChanged;
        protected virtual void OnFailedHostsChanged()
        {
            EventHandler handler = FailedHostsChanged;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }
        public event EventHandler FailedHostsChanging;
        protected virtual void OnFailedHostsChanging()
        {
            EventHandler handler = FailedHostsChanging;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }
        QueuedJobContainer queuedJobs;
        [XmlElement("queuedjobs")]
        public QueuedJobContainer QueuedJobs
        {
            get { return queuedJobs; }
            set
            {
                OnQueuedJobsChanging();
                queuedJobs = value;
                OnQueuedJobsChanged();
            }
        }

        public event EventHandler QueuedJobsChanged;
        protected virtual void OnQueuedJobsChanged()
        {
            EventHandler handler = QueuedJobsChanged;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }
        public event EventHandler QueuedJobsChanging;
        protected virtual void OnQueuedJobsChanging()
        {
            EventHandler handler = QueuedJobsChanging;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }

        #region IContentable Members

        [Browsable(false)]
        public bool HasContentChildren
        {
            get { return Results.HasItems(); }
        }

        [Browsable(false)]
        public bool IsContentable
        {
            get { return true; }
        }

        public IList<IDisplayable> GetContentChildren()
        {   
            List<IDisplayable> result = new List<IDisplayable>();
            IDisplayable child;
            // foreach casts each entry of the untyped list to ResultSet, and null entries are
            // skipped by the check that follows.
            foreach (ResultSet rs in Results.GetList())
            {
              child = rs;
              if( null != child ) result.Add(child);
            }
            return result;
        }

        #endregion

        #region IProvideDefaultContainer Members

        public IResourceContainer DefaultContainer
        {
            // Returns the same Results object that GetContentChildren enumerates.
            get { return Results; }
        }

        #endregion
    }

    /// <summary>
    /// Adds no members to VirtualizedResourceContainer&lt;Job&gt;; it only gives the container the
    /// XML root name "jobs".
    /// </summary>
    [XmlRoot("jobs")]
    [Serializable]
    public class JobContainer : VirtualizedResourceContainer<Job>
    {
    }

    public class JobLibrary : Library<JobContainer>
    {
        public Job Create(string dn, ResourceSelector input, Script script)
        {
            return Create(dn, input, script, null);
        }

        public Job Create(string dn, ResourceSelector input, Script script, string jobType)
        {
            // AllResources.Create() makes the instance, which is cast to Job. The properties are
            // then set in order, and the job is marked New last.
            Job result = (Job)AllResources.Create();
            result.Name = dn;
            result.InputSelector = input;
            result.Script = script;
            // A null jobType here leaves JobType reading back as OpaqueData.
            result.JobType = jobType;
            result.SetCollaborationState(CollaborationState.New);
            return result;
        }
    }
}
