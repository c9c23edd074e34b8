/*
 * Carries a collaboration notification about one resource. The address and notification go to the
 * base class, and this type adds the resource identity, an optional member name and the user name.
 * The shorter constructors chain into the five-argument one.
 */
namespace Quarizo.Model
{
    public class ResourceCollaborationEventArgs : CollaborationEventArgs
    {
        private string member;
        private Identity resource;

        public ResourceCollaborationEventArgs()
        {
        }

        /// <summary>
        /// The address is taken from the resource, or is null when no resource is given, and member
        /// is left null.
        /// </summary>
        public ResourceCollaborationEventArgs(Identity resource, Notification notification, string user)
            : this(resource == null ? null : resource.Address, resource, notification, user)
        {
        }

        public ResourceCollaborationEventArgs(string address, Identity resource, Notification notification, string user)
            : this(address, resource, notification, user, null)
        {
        }

        public ResourceCollaborationEventArgs(string address,  Identity resource, Notification notification, string user, string member)
            : base(address, notification)
        {
            this.UserName = user;
            this.member = member;
            this.resource = resource;
        }


        /// <summary>
        /// Gets the member(resource group name) of the resource impacted
        /// </summary>
        public string Member
        {
            get { return member; }
            set { member = value; }
        }

        /// <summary>
        /// Gets the collaboration resource associated with this commit.
        /// </summary>
        public Identity Resource
        {
            get { return resource; }
            set { resource = value; }
        }
    }
}
