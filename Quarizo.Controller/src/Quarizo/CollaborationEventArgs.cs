/*
 * Carries event data for collaboration state changes and for asynchronous resource work. The
 * state-change arguments derive from CancelEventArgs, so they offer a proposed state that a
 * handler can veto by setting Cancel. The async arguments report failure either as one overall
 * exception or as a map from each failed resource to its exception. The check subclass adds lists
 * of passed and failed resources, and static helpers flatten a failure map into its exceptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarizo.Model;

namespace Quarizo
{
	public class CollaborationStateEventArgs : CancelEventArgs
	{
        private CollaborationState proposedState;
        private object context;

        public CollaborationState ProposedState
        {
            get { return proposedState; }
            set { proposedState = value; }
        }
        public object Context
        {
            get { return context; }
            set { context = value; }
        }
	}

    public class AsyncResourceEventArgs : EventArgs
    {
        private object collabContext;
        private Exception exception;
        private Dictionary< Resource, Exception > failedResources;

        public object CollabContext
        {
            get { return collabContext; }
            set { collabContext = value; }
        }
        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }
        public Dictionary<Resource, Exception> FailedResources
        {
            get { return failedResources; }
            set { failedResources = value; }
        }

        /// <summary>
        /// Yields each key's exception in the dictionary's enumeration order. Because this is an
        /// iterator, a null map throws only when enumeration starts, and an empty map yields
        /// nothing.
        /// </summary>
        public static IEnumerable<Exception> GetExceptions (Dictionary<Resource, Exception> map)
        {
            foreach (Resource res in map.Keys)
            {
                yield return map [res];
            }
        }

        /// <summary>
        /// Returns null for an empty map. Otherwise it returns the exception under the first key in
        /// the dictionary's enumeration order, after copying every exception into a list.
        /// </summary>
        public static Exception GetFirstException (Dictionary<Resource, Exception> map)
        {
            List<Exception> exceptions = new List<Exception> (GetExceptions (map));

            if (exceptions.Count < 1)
                return null;

            return exceptions [0];
        }

        public bool HasFailed
        {
            // True when at least one resource failed or an overall exception is set. A null or
            // empty failure map with no exception counts as success.
            get { return ( failedResources != null && failedResources.Count > 0 ) || Exception != null; }
        }
    }

    public class CheckEventArgs : AsyncResourceEventArgs
    {
        private ResourceList checkPassedResourceList;
        private ResourceList checkFailedResourceList;

        public ResourceList CheckPassedResourceList
        {
            get { return checkPassedResourceList; }
            set { checkPassedResourceList = value; }
        }
        public ResourceList CheckFailedResourceList
        {
            get { return checkFailedResourceList; }
            set { checkFailedResourceList = value; }
        }

        public bool CheckAllPassed
        {
            // Returns false unless both lists are set and the failed list is empty. An empty
            // passed list with an empty failed list still counts as all passed.
            get{if (CheckFailedResourceList == null || CheckPassedResourceList == null || CheckFailedResourceList.Count > 0) return false; return true;}
        }
    }
}
