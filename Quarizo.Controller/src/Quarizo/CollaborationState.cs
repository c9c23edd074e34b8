namespace Quarizo
{
    /// <summary>
    /// Indicates the collaboration state of a unit of collaboration.
    /// </summary>
    public enum CollaborationState
    {
        /// <summary>
        /// Unknown is the first member, so it is the default value of this enum.
        /// </summary>
        Unknown,
        New,
        Committing,
        UpToDate,
        Updating,
        Deleting,
        Deleted,
        Dirty,
        Conflicted,
    }
}
