using System;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// Any component that can be monitored for progress.  Typically these components
    /// execute some predetermined sequence of steps and as such can expose some indication
    /// of progress in those steps.
    /// </summary>
    public interface IProgressSource
    {
        /// <summary>
        /// Raised whenever Progress changes.
        /// </summary>
        event EventHandler ProgressChanged;
        ProgressInfo Progress { get; }
    }
}
