namespace Quarizo
{
    /// <summary>
    /// An interface to indicate the local entity has been modified.
    /// All local entities are modifiable regardless of whether or
    /// not you call this method.  This interface exposes the modified
    /// state so that a caller has some indication of when the modification
    /// occurred.  Setting of modification is usually automatically
    /// taken care of by the system.
    /// </summary>
    public interface ILocallyModifiable
    {
        /// <summary>
        /// Determines if the local state was modified.
        /// </summary>
        bool Modified { get; }

        /// <summary>
        /// Indicates that the local state has been modified.
        /// This is idempotent.
        /// </summary>
        void SetModified( );
    }
}
