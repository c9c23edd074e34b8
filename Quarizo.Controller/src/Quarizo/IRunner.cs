/*
 * Contract for a queue of runnables exposing waiting and running counts, each with a change event.
 */
using System;


namespace Quarizo
{
    public interface IRunner
    {
        void QueueRunnable( IRunnable r );

        int WaitingCount { get; }
        event EventHandler WaitingCountChanged;

        int RunningCount { get; }
        event EventHandler RunningCountChanged;
    }
}
