/*
 * Event argument types that report the outcome of asynchronous update and commit operations; all
 * except UpdateEventArgs extend AsyncResourceEventArgs. UpdateEventArgs extends ErrorEventArgs
 * instead and carries its exception through the base constructor, together with a forced flag.
 */
using System;
using Quarizo.Model;

namespace Quarizo
{
    public class UpdateAsyncEventArgs : AsyncResourceEventArgs
    {
        #region IgnoreCache
        public bool IgnoreCache
        {
            get { return ignoreCache; }
            set { ignoreCache = value; }
        }
        private bool ignoreCache;
        #endregion

        #region Commited
        public bool Commited
        {
            get { return commited; }
            set { commited = value; }
        }
        private bool commited = false;
        #endregion

        #region ShortCircuited
        public bool ShortCircuited
        {
            get { return shortCircuited; }
            set { shortCircuited = value; }
        }
        private bool shortCircuited;
        #endregion

        #region UpdatedResources
        public ResourceList UpdatedResources
        {
            get { return updatedResources; }
            set { updatedResources = value; }
        }
        private ResourceList updatedResources;
        #endregion

    }


	public class UpdatedStatusAsyncEventArgs : AsyncResourceEventArgs
	{

		#region UpdatedStatus
		/// <summary>
		/// Status.NotifyUpdateCompleted puts the fetched Status here, which is not the instance
		/// raising the event; it is null when the fetch produced no status.
		/// </summary>
		public Model.Status UpdatedStatus
		{
			get { return updatedStatus; }
			set { updatedStatus = value; }
		}
		private Model.Status updatedStatus;
	#endregion


	}

    #region CommitAsyncEventArgs
    public class CommitAsyncEventArgs : AsyncResourceEventArgs
    {
        #region CommittedResources
        public ResourceList CommittedResources
        {
            get { return committedResources; }
            set { committedResources = value; }
        }
        private ResourceList committedResources;
        #endregion
    }
    #endregion


    #region UpdateEventArgs
    public class UpdateEventArgs : System.IO.ErrorEventArgs
    {
        #region UpdateEventArgs constructors
        /// <summary>
        /// The exception is handed to ErrorEventArgs, so GetException returns it.
        /// </summary>
        public UpdateEventArgs(bool wasforced, Exception ex) : base(ex)
        {
            forced = wasforced;
        }
        #endregion

        #region forced property
        public bool Forced
        {
            get { return forced; }
            set { forced = value; }
        }
        private bool forced;
        #endregion

        /// <summary>
        /// Returns the same field as the Forced property.
        /// </summary>
        public bool GetForced()
        {
            return forced;
        }


    }

    #endregion



}
