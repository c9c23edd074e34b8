using System;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate failable objects which have exceptions.
    /// </summary>
    public interface IFailable
    {
        /// <summary>
        /// The exception that caused the failure.
        /// </summary>
        Exception Exception { get; set; }
        bool HasFailed { get; }
    }

}
