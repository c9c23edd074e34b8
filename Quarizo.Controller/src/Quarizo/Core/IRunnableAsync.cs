/*
 * Extends IRunnable in two ways. The first adds a StartRun call paired with start and completion
 * events and a settable IRunner; the second adds a settable priority, ranked from Lowest (0) to
 * Highest (4).
 */
using System;


namespace Quarizo.Core
{
    public enum CommandPriority
    {
        Lowest = 0,
        BelowNormal = 1,
        Normal = 2,
        AboveNormal = 3,
        Highest = 4,
    }

    public interface IRunnableAsync : IRunnable
    {
        event EventHandler RunCompleted;
        event EventHandler RunStarted;

        IRunner Runner { get; set; }

        void StartRun();
    }

    public interface IPriorityRunnable : IRunnable
    {
        CommandPriority Priority { get; set; }
    }
}
