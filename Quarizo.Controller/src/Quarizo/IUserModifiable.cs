using Quarizo;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate an IUnitOfCollaboration is being used/provided.
    /// </summary>
    public interface IUserModifiable
    {
        /// <summary>
        /// The singular collaboration state object that will respond to requests for 
        /// collaboration state operations.
        /// </summary>
        IUnitOfCollab ModifiableResource { get; set; }
    }
}
