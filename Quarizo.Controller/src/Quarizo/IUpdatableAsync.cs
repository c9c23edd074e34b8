using System;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate asynchronous updates have are provided.
    /// </summary>
    public interface IUpdatableAsync
    {
        /// <summary>
        /// External notification that an update has completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NotifyUpdateCompleted(object sender, EventArgs e);

        /// <summary>
        /// Updates a resource's state asynchronously.
        /// </summary>
        void UpdateAsync();

        /// <summary>
        /// Updates a resource's state asynchronously subject to a read-through
        /// mode.
        /// </summary>
        void UpdateAsync(bool readThrough);

        /// <summary>
        /// Updates a resource's state asynchronously subject to a read-through
        /// mode and with a given priority.
        /// </summary>
        void UpdateAsync(bool readThrough, Quarizo.Core.CommandPriority priority);

        /// <summary>
        /// Indicates that an update asynchronous request has completed.
        /// </summary>
        /// <returns></returns>
        event EventHandler UpdateCompleted;
    }

}
