using System;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate asynchronous commits have are provided.
    /// </summary>
    public interface ICommitableAsync
    {
        /// <summary>
        /// Commits a resource's state asynchronously.
        /// </summary>
        void CommitAsync( );

        /// <summary>
        /// Indicates that a commit request has completed.
        /// </summary>
        /// <returns></returns>
        event EventHandler CommitCompleted;
    }
}
