using System;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate an IUpdateAsyncQueue is being used/provided.
    /// </summary>
    public interface IUpdateAsyncQueueUser
    {
        /// <summary>
        /// The singular update queue used to process UpdateAsync() requests.
        /// </summary>
        IUpdateAsyncQueue UpdateAsyncQueue { get; set; }

        /// <summary>
        /// Indicates that the update queue changed.
        /// </summary>
        event EventHandler UpdateAsyncQueueChanged;

        /// <summary>
        /// Indicates that the update queue is about to change.
        /// </summary>
        event EventHandler UpdateAsyncQueueChanging;
    }
}
