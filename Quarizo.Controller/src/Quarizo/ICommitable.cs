namespace Quarizo
{
    /// <summary>
    /// An interface to indicate synchronous commits have are provided.
    /// </summary>
    public interface ICommitable
    {
        /// <summary>
        /// Commits state to the server.
        /// </summary>
        void Commit( );

        /// <summary>
        /// Forces a commit to happen, regardless of the value of ShouldCommit.
        /// </summary>
        void Commit( bool force );

        /// <summary>
        /// Determines whether the unit can be committed.
        /// </summary>
        bool CanCommit { get; }

  /// <summary>
  /// Indicates whether the provider should commit data to the store.  A value of false
  /// means that the store must already be up-to-date with respect to the content of this
  /// object.
  /// </summary>
        bool ShouldCommit { get; }

    }
}
