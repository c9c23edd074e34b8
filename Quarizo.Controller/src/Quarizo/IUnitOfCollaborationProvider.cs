using System.Collections.Generic;

namespace Quarizo
{
    /// <summary>
    /// An interface that provides IUnitOfCollab items for asynchronous updating and committing.
    /// </summary>
    public interface IUnitOfCollaborationProvider
    {
        /// <summary>
        /// Enumerates the units to update and commit asynchronously.
        /// </summary>
        IEnumerable<IUnitOfCollab> EnumUnitsOfCollaboration( );
    }
}
