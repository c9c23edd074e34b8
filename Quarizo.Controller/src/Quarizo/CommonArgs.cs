/*
 * Event argument types for collaboration notifications: CollaborationEventArgs carries a resource
 * href, a Notification and a user name, and TypedCollaborationEventArgs adds the Type of the
 * resource involved.
 */
using System;

namespace Quarizo
{
    public class CollaborationEventArgs : EventArgs
    {
        #region Constructors
        /// <summary>
        /// Leaves Href, UserName and Notification null for the caller to set.
        /// </summary>
        public CollaborationEventArgs()
        {
        }

        /// <summary>
        /// UserName is not taken here and stays null unless assigned afterwards.
        /// </summary>
        public CollaborationEventArgs(string href, Notification n)
        {
            this.href = href;
            this.notification = n;
        }
        #endregion
        #region Href
        public string Href
        {
            get { return href; }
            set { href = value; }
        }
        private string href;

        #endregion

        #region UserName
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }
        private string userName;
        #endregion

        #region Notification
        public Notification Notification
        {
            get { return notification; }
            set { notification = value; }
        }
        private Notification notification;
        #endregion


    }

    public class TypedCollaborationEventArgs : CollaborationEventArgs
    {
        #region ResourceType
        public Type ResourceType
        {
            get { return resourceType; }
            set { resourceType = value; }
        }
        private Type resourceType;
        #endregion

        /// <summary>
        /// Href and Notification go through the base constructor; only ResourceType is set here.
        /// </summary>
        public TypedCollaborationEventArgs(string href, Notification n, Type t) : base(href, n) 
        {
            this.ResourceType = t;
        }


    }
}
