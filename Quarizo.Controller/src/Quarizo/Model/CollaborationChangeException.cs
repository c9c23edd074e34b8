/*
 * Exception for a rejected move between two collaboration states, keeping both states as
 * properties besides writing them into the message.
 */
using System;
using System.Xml.Serialization;
using Quarizo.Web;

namespace Quarizo.Model
{
    public class CollaborationChangeException : System.Exception
    {
        private CollaborationState current;
        public CollaborationState Current
        {
            get { return current; }
            set { current = value; }
        }

        private CollaborationState proposed;
        public CollaborationState Proposed
        {
            get { return proposed; }
            set { proposed = value; }
        }


        public CollaborationChangeException(CollaborationState current, CollaborationState proposed)
            :
            base(String.Format("Cannot change from {0} to {1}", current, proposed))
        {
            this.Current = current;
            this.Proposed = proposed;
        }
        public CollaborationChangeException(CollaborationState current, CollaborationState proposed, String message)
            :
            base(String.Format("Cannot change from {0} to {1} : {2}", current, proposed, message))
        {
            this.Current = current;
            this.Proposed = proposed;
        }
    }
}
