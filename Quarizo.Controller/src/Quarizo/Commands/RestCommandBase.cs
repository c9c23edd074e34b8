/*
 * Base class for commands that take a list of input resources and need an IRestController to run.
 * Subclasses add inputs through AddInputResource and record per-resource errors through
 * AddFailedResource. Before the inherited Run reaches InnerRun, CheckRequirements makes sure a
 * controller has been set.
 */
namespace Quarizo.Commands
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using Quarizo;
	using Quarizo.Core;
	using Quarizo.Model;

	/// <summary>
	/// Contains base implementation details for
	/// classes that will fit the pattern of <b>commands</b>
	/// that accept <b>file resources as input parameters</b>
	/// and communicate with a remote server to perform
	/// work and obtain results.
	/// </summary>
	public abstract class RestCommandBase : Command,
											IRestControllerBound
	{
        /// <summary>
        /// Runs the inherited checks first and then requires Controller. Command.BeforeRun calls
        /// this, so a missing controller stops Run before OnRunStarted or InnerRun.
        /// </summary>
        public override void CheckRequirements()
        {
            base.CheckRequirements();
            if (Controller == null)
                throw new System.ArgumentNullException("Controller");
        }

        private StackTrace stackTrace;
        /// <summary>
        /// XmlIgnore keeps the stack trace out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public StackTrace StackTrace
        {
            get { return stackTrace; }
            set { stackTrace = value; }
        }
        private object collabContext;
        
        public object CollabContext
        {
            get { return collabContext; }
            set { collabContext = value; }
        }
        
		/// <summary>
		/// The list of input resources.
		/// </summary>
		private ResourceList inputResources = new ResourceList();
        public ResourceList InputResources
		{
			get { return inputResources; }
            set { inputResources = value; }
		}
        /// <summary>
        /// Returns false and adds nothing when onlyIfUnique is set and the list already holds an
        /// equal resource. Equality comes from Resource.Equals; for a NamedResource that includes
        /// the name.
        /// </summary>
        public virtual bool AddInputResource(Resource r, bool onlyIfUnique)
        {
            if (onlyIfUnique)
                if (InputResources.Contains(r))
                    return false;
            InputResources.Add(r);
            return true;
        }
        /// <summary>
        /// Adds without a duplicate check, so the same resource can appear twice.
        /// </summary>
        public virtual void AddInputResource(Resource r)
        {
            InputResources.Add(r);
        }

        /// <summary>
        /// Copies the list into a new array, so changes made to InputResources later do not affect
        /// an array that was already returned.
        /// </summary>
        protected virtual Resource[] GetInputResources()
        {
            Resource[] array = new Resource[InputResources.Count];
            InputResources.CopyTo(array, 0);
            return array;
        }

		private Dictionary<Resource, Exception> failedResources = new Dictionary<Resource,Exception>();
		public Dictionary<Resource, Exception> FailedResources
		{
			get { return failedResources; }
            set { failedResources = value; }
		}
		/// <summary>
		/// Keeps only the first exception recorded for each resource and ignores later ones for the
		/// same key. Keys are matched by the resource's Equals and GetHashCode.
		/// </summary>
		protected virtual void AddFailedResource(Resource r, Exception ex)
		{
			if (!FailedResources.ContainsKey(r))
				FailedResources.Add(r, ex);
		}

        IRestController controller;
        #region IRestControllerBound Members
        public IRestController Controller
        {
            get { return controller; }
            set { controller = value; }
        }
        #endregion
	}
}
