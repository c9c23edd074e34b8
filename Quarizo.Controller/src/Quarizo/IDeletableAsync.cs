using System;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate asynchronous deletes have are provided.
    /// </summary>
    public interface IDeletableAsync
    {
        /// <summary>
        /// Deletes a resource asynchronously.
        /// </summary>
        void DeleteAsync( );

        /// <summary>
        /// Indicates that a delete request has completed.
        /// </summary>
        /// <returns></returns>
        event EventHandler DeleteCompleted;
    }
}
