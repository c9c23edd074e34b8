namespace Quarizo
{
    /// <summary>
    /// An interface to manage asynchronous update queues.
    /// </summary>
    public interface IUpdateAsyncQueue
    {
        /// <summary>
        /// Suspends update for this queue.
        /// </summary>
        void SuspendUpdates();

        /// <summary>
        /// Indicates if UpdateAsync() activity is suspended or not.
        /// </summary>
        bool IsUpdateSuspended { get; }

        /// <summary>
        /// Resumes update for this queue.  If updates are not suspended, the call has
        /// no ill effect.
        /// </summary>
        void ResumeUpdates();

        /// <summary>
        /// Determines if a given item can be queued for update.
        /// </summary>
        /// <param name="ua"></param>
        /// <param name="readThrough"></param>
        /// <returns></returns>
        /// <remarks>
        /// Somtimes, QueueForUpdate() may fail on some queues because
        /// the request becomes stale.  In these cases, you can still queue an
        /// item as long as it hasn't exceeded the queue's request time.  When
        /// this method returns true, a call to QueueForUpdate() will succeed
        /// assuming that the actual item is still valid.
        /// </remarks>
        bool CanQueueForUpdate( IUpdatableAsync ua, bool readThrough );

        /// <summary>
        /// Queues given UpdateableAsync item for update.
        /// </summary>
        /// <param name="ua"></param>
        /// <returns>False when the item cannot be enqueued.</returns>
        bool QueueForUpdate( IUpdatableAsync ua, bool readThrough );
    }
}
