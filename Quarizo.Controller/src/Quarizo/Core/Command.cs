/*
 * Base class for a runnable, prioritisable unit of work that reports progress, timing and
 * completion through events. Run calls BeforeRun (requirement checks), OnRunStarted (timer start
 * and start events), the subclass's InnerRun, and AfterRun (result checks), in that order.
 * OnRunCompleted always follows in a finally block; it stops the timer, marks the command
 * completed and raises the completion events. Progress, timing and the failure exception all live
 * in one ProgressInfo object, which the progress helpers update. StartRun hands the command to an
 * IRunner, which defaults to the static DefaultRunner.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using FirstResponse.Framework;

namespace Quarizo.Core
{
	/// <summary>
	/// Represents an action that can be commited to a remote back end.
	/// </summary>
	public abstract class Command : DisposableBase, IAsyncCommand, IPriorityRunnable
	{
        /// <summary>
        /// A static runner that will be used for all Commands
        /// that aren't uniquely defined with a local IRunner.
        /// </summary>
        public static IRunner DefaultRunner;

        /// <summary>
        /// Explicit backing delegate for PropertyChanged. NotifyPropertyChanged raises it for
        /// IsCancelable, DisplayName and Progress, but not for DisplayFormat.
        /// </summary>
        event PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }
        private void NotifyPropertyChanged(string strPropertyName)
        {
            if (propertyChanged != null)
                propertyChanged
                    (this, new PropertyChangedEventArgs(strPropertyName));
        }

        #region Private Fields
        private bool        isCancelable     = false;
        private string      displayName;
        private DataFormat  displayFormat;
    
        private ProgressInfo  progressInfo;
        #endregion

        protected abstract void InnerRun();

        /// <summary>
        /// Creates a ProgressInfo that already has a TimingInfo, so the timer methods find a
        /// non-null Timing.
        /// </summary>
        public Command()
        {
            progressInfo = new ProgressInfo();
            progressInfo.Timing = new TimingInfo();
        }
     
        object result;
        public virtual object Result
        {
            get { return result; }
            set { result = value; }
        }

        #region IAsyncCommand Members
        public virtual bool IsCancelable
        {
            get { return isCancelable; }
            // The Changing and Changed hooks fire on every assignment, even when the value stays
            // the same.
            set
            {
                OnIsCancelableChanging();
                isCancelable = value;
                OnIsCancelableChanged();
            }
        }

        public event EventHandler IsCancelableChanged;
        protected virtual void OnIsCancelableChanged()
        {
            NotifyPropertyChanged("IsCancelable");
            if (IsCancelableChanged != null)
                IsCancelableChanged(this, EventArgs.Empty);
        }

        public event EventHandler IsCancelableChanging;
        protected virtual void OnIsCancelableChanging()
        {
            if (IsCancelableChanging != null)
                IsCancelableChanging(this, EventArgs.Empty);
        }
        #endregion

        #region Display Properties
        [XmlAttribute("name")]
        public virtual string DisplayName
        {
            get { return displayName; }
            set
            {
                OnDisplayNameChanging();
                displayName = value;
                OnDisplayNameChanged();
            }
        }

        #region Event OnDisplayNameChanged
        public event EventHandler DisplayNameChanged;

        protected virtual void OnDisplayNameChanged()
        {
            NotifyPropertyChanged("DisplayName");

            if (DisplayNameChanged != null)
                DisplayNameChanged(this, EventArgs.Empty);
        }
        #endregion
        #region Event OnDisplayNameChanging
        public event EventHandler DisplayNameChanging;

        protected virtual void OnDisplayNameChanging()
        {
            if (DisplayNameChanging != null)
                DisplayNameChanging(this, EventArgs.Empty);
        }
        #endregion

        public virtual Type DisplayType
        {
            get { return this.GetType(); }
        }

        public DataFormat DisplayFormat
        {
            get { return displayFormat; }
            set
            {
                OnDisplayFormatChanging();
                displayFormat = value;
                OnDisplayFormatChanged();
            }
        }

        #region Event OnDisplayFormatChanged
        public event EventHandler DisplayFormatChanged;

        protected virtual void OnDisplayFormatChanged()
        {
            if (DisplayFormatChanged != null)
                DisplayFormatChanged(this, EventArgs.Empty);
        }
        #endregion
        #region Event OnDisplayFormatChanging
        public event EventHandler DisplayFormatChanging;

        protected virtual void OnDisplayFormatChanging()
        {
            if (DisplayFormatChanging != null)
                DisplayFormatChanging(this, EventArgs.Empty);
        }
        #endregion
        #endregion
          
        [XmlIgnore]
        public ProgressInfo Progress
        {
            get { return progressInfo; }
            // Moves the existing Timing onto the new ProgressInfo, so start and stop times survive
            // when progress is replaced. Any Timing the new object carried is overwritten when an
            // old one exists.
            set
            {
                TimingInfo t = null;
                if (progressInfo != null)
                    t = progressInfo.Timing;
                progressInfo = value;
                if ((progressInfo != null)&&(t != null))
                    progressInfo.Timing = t;
            }
        }

        /// <summary>
        /// Reads the failure from Progress, so Progress must not be null.
        /// </summary>
        public Exception Exception
        {
            get { return Progress.Exception; }
        }

        protected virtual void Fail(Exception ex)
        {
            Progress.Exception = ex;
        }

        #region RunStarted Event and related members
        public event EventHandler RunStarted;

        /// <summary>
        /// Starts the timer before raising RunStarted, so handlers already see a start time.
        /// </summary>
        protected virtual void OnRunStarted()
        {
            StartTimer();

			if (RunStarted != null)
				RunStarted(this, EventArgs.Empty);

			if (ReportStartAsProgress)
				OnProgressChanged(new ProgressInfo("Started"));
		}

		bool reportStartAsProgress = true;
		public bool ReportStartAsProgress
		{
			get { return reportStartAsProgress; }
			set { reportStartAsProgress = value; }
		}

		bool reportCompletedAsProgress = true;
		public bool ReportCompletedAsProgress
		{
			get { return reportCompletedAsProgress; }
			set { reportCompletedAsProgress = value; }
		}
        #endregion

		public bool HasFailed
		{
			get { return Progress.HasFailed; }
		}

        bool hasCompleted;
        public bool HasCompleted
        {
            get { return hasCompleted; }
        }

        public event EventHandler RunCompleted;

        /// <summary>
        /// Ends the run in this order: stop the timer, set hasCompleted, turn IsCancelable off
        /// (which raises its events), optionally report final progress, then raise RunCompleted.
        /// </summary>
        protected virtual void OnRunCompleted()
        {
            StopTimer();
            hasCompleted = true;
            IsCancelable = false;

			if (ReportCompletedAsProgress)
			{
				OnProgressChanged(Progress);
			}

            if (RunCompleted != null)
                RunCompleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies DefaultRunner at construction time, so a later change to DefaultRunner does not
        /// affect commands that already exist.
        /// </summary>
        IRunner runner = DefaultRunner;
        [XmlIgnore]
        public IRunner Runner
        {
            get { return runner; }
            set { runner = value; }
        }

        /// <summary>
        /// Queues the command on its runner instead of running it on the calling thread; throws
        /// when no runner is available.
        /// </summary>
        public virtual void StartRun()
        {
            if (Runner == null)
                throw new ArgumentNullException("Runner");
            Runner.QueueRunnable(this);
        }

        bool suppressRunExceptions = false;
        public bool SuppressRunException
        {
            get { return suppressRunExceptions; }
            set { suppressRunExceptions = value; }
        }


        /// <summary>
        /// Records which stage is in progress so the debug message can name it. For example, a
        /// failure in CheckRequirements logs "Error Before Run: …".
        /// </summary>
        public void Run()
        {
            string which = "Before Run";
            try
			{
				BeforeRun();
				which = "Starting Run";
				OnRunStarted();
				which = "Inner Run";
				InnerRun();
				which = "After Run";
				AfterRun();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(string
                                    .Format("Error {0}: {1}",
                                            which,
                                            ex
                                            ));
                // Stores the exception in Progress before deciding whether to rethrow, so
                // HasFailed and Exception are set either way.
                Fail(ex);
                if (SuppressRunException)
                    return;
                throw;
            }
            finally
            {
                // The finally block runs on success, on a suppressed failure and on a rethrown
                // failure, so HasCompleted becomes true in all three cases. If OnRunCompleted
                // itself throws and the exception is not suppressed, that exception propagates in
                // place of any earlier one.
                try
                {
                    which = "After Run Completed";
                    OnRunCompleted();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(string
                                        .Format("Error {0}: {1}",
                                                which,
                                                ex
                                                ));

                    Progress.Exception = ex;
                    if (!SuppressRunException)
                        throw ex;
                }
            }
        }

        /// <summary>
        /// Sets the start time only once, so running the command again keeps the first start time.
        /// </summary>
        public virtual void StartTimer()
        {
            if (Progress.Timing.TimeStarted == null)
                Progress.Timing.TimeStarted = DateTime.UtcNow;
        }

        /// <summary>
        /// While running, the elapsed time is now minus the start time; once stopped, it is the
        /// completion time minus the start time. For example, started 10:00:00 and completed
        /// 10:00:05 gives 5 seconds, however late this is called.
        /// </summary>
        protected virtual void UpdateElapsedTime()
        {
            if (Progress.Timing.TimeCompleted == null)
                Progress.Timing.ElapsedTime = (DateTime.UtcNow - Progress.Timing.TimeStarted);
            else
                Progress.Timing.ElapsedTime = (Progress.Timing.TimeCompleted - Progress.Timing.TimeStarted);
        }

        /// <summary>
        /// Returns null when there is no Progress or Timing; otherwise refreshes ElapsedTime and
        /// returns it.
        /// </summary>
        public virtual TimeSpan? GetElapsedTime()
        {
            if (Progress == null)
                return null;

            if (Progress.Timing == null)
                return null;
            
            UpdateElapsedTime();
            return Progress.Timing.ElapsedTime;
        }

        /// <summary>
        /// Unlike GetElapsedTime, this has no null guard, so it needs Progress and its Timing to be
        /// present.
        /// </summary>
        public virtual TimingInfo GetTimingInfo()
        {
            UpdateElapsedTime();
            return Progress.Timing;
        }

        /// <summary>
        /// Records the completion time only once, so a second StopTimer does not extend the
        /// measured duration.
        /// </summary>
        public virtual void StopTimer()
        {
            if (Progress.Timing != null)
            {
                if (Progress.Timing.TimeCompleted == null)
                    Progress.Timing.TimeCompleted = DateTime.UtcNow;

                UpdateElapsedTime();
            }

        }

        #region Protected members
        public virtual void CheckRequirements()
        {
        }

        public virtual void CheckResults()
        {
        }

        /// <summary>
        /// Task notifications go through OnTaskProgress, so the merge rules there apply to them.
        /// </summary>
        protected virtual void NotifyTask(string task)
        {
            OnTaskProgress(this, new ProgressEventArgs(new ProgressInfo(task)));
        }

        protected virtual void NotifyTaskProgress(string task, long count, long expected)
        {
            ProgressInfo pi = new ProgressInfo(task);
            pi.CurrentCount = count;
            pi.ExpectedCount = expected;
            OnTaskProgress(this, new ProgressEventArgs(pi));
        }

        /// <summary>
        /// Writes the counts straight into Progress, bypassing the only-increase rule in
        /// OnTaskProgress, so counts can go down here.
        /// </summary>
        protected virtual void NotifyProgress(long count, long expected)
        {
            Progress.CurrentCount = count;
            Progress.ExpectedCount = expected;
            OnProgressChanged(Progress);
        }

        /// <summary>
        /// BeforeRun runs inside Run's try block, so a requirement failure is recorded as the
        /// command's exception.
        /// </summary>
        protected virtual void BeforeRun()
        {
            CheckRequirements();
        }
        [DebuggerStepThrough]
        protected virtual void AfterRun()
        {
            CheckResults();
        }
        #endregion


        #region ProgressChanged Event and related members
        public event EventHandler ProgressChanged;

        protected virtual void OnProgressChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged("Progress");
            if (ProgressChanged != null)
                ProgressChanged(this, e);
        }

        /// <summary>
        /// Catches and logs any exception thrown by a progress handler, so a faulty listener cannot
        /// abort the run.
        /// </summary>
        protected virtual void OnProgressChanged(ProgressInfo pi)
        {
            ProgressEventArgs args = new ProgressEventArgs(pi);
            try
            {
                OnProgressChanged(this, args);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(String.Format("Error Reporting progress: {0}", ex));
            }
        }

        /// <summary>
        /// Merges a task's ProgressInfo into the command's own. A count below zero means it was not
        /// supplied and is skipped. For most commands, counts only go up: with CurrentCount 5, an
        /// incoming 3 leaves 5 and an incoming 8 gives 8. A command whose exact type is
        /// ClientScript, or one that implements IResetsProgressCommand, takes the incoming value as
        /// it is, so 3 replaces 5.
        /// </summary>
        protected virtual void OnTaskProgress(object sender, EventArgs e)
        {
            ProgressEventArgs pe = e as ProgressEventArgs;
            if (pe != null)
                if (pe.Progress != null)
                {
                    if (pe.Progress.TaskDescription != null)
                        Progress.TaskDescription = pe.Progress.TaskDescription;
                    if (pe.Progress.CurrentCount > -1)
                        if (GetType() != typeof(ClientScript) &&
                            !(this is Commands.IResetsProgressCommand))
                        {
                            if (Progress.CurrentCount < pe.Progress.CurrentCount)
                                Progress.CurrentCount = pe.Progress.CurrentCount;
                        }
                        else
                        {
                            Progress.CurrentCount = pe.Progress.CurrentCount;
                        }
                    if (pe.Progress.ExpectedCount > -1)
                        if (GetType() != typeof(ClientScript) &&
                            !(this is Commands.IResetsProgressCommand))
                        {
                            if (Progress.ExpectedCount < pe.Progress.ExpectedCount)
                                Progress.ExpectedCount = pe.Progress.ExpectedCount;
                        }
                        else
                        {
                            Progress.ExpectedCount = pe.Progress.ExpectedCount;
                        }
                    // RateInfo is copied only when the incoming progress has both Timing and
                    // RateInfo.
                    if (pe.Progress.Timing != null)
                        if (pe.Progress.RateInfo != null)
                            Progress.RateInfo = pe.Progress.RateInfo;
                    OnProgressChanged(Progress);
                }
        }
        #endregion

        #region Object Members
        /// <summary>
        /// Placeholder {0} is a newline. The success format does not use it; the failure format
        /// uses it to put the exception message on its own line after the duration.
        /// </summary>
        public override string ToString()
        {
            if (HasCompleted)
            {
                if (HasFailed)
                {
                    return string.Format("{1} failed. (Took {2}){0}{3}",
                                         Environment.NewLine,
                                         displayName,
                                         GlobalTime.FormatTimeSpan(GetElapsedTime()),
                                         Exception.Message);
                }
                else
                {
                    return String.Format("{1} completed successfully.(Took {2})",
                                         Environment.NewLine,
                                         displayName,
                                         GlobalTime.FormatTimeSpan(GetElapsedTime())
                        );
                }
            }
            else
            {
                return displayName;
         }
        }
        #endregion

        #region IComparable Members
        readonly DateTime created = DateTime.Now;
        /// <summary>
        /// Orders commands by creation time, oldest first; Priority is not considered here. Any
        /// object that is not a Command compares as smaller than this one.
        /// </summary>
        public int CompareTo(object obj)
        {
            Command c = obj as Command;
            if (c == null)
                return 1; // this is not comparable to obj for some reason.

            // We certainly don't wish our priority queues to be sorted in fundamentally different ways.
            return this.created.CompareTo(c.created);
        }
        #endregion

        #region Priority Members
        CommandPriority priority = CommandPriority.Normal;
        public CommandPriority Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        #endregion
	}
}
