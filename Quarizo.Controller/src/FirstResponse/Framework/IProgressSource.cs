namespace FirstResponse.Framework
{
    using System;

    /// <summary>
    /// A component that reports progress.
    /// </summary>
    public interface IProgressSource
    {
        /// <summary>
        /// Raised as the component makes progress.
        /// </summary>
        event EventHandler Progress;
    }
}
