using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Set of commonly sent update notification codes.
    /// </summary>
    public enum Notification
    {
        /// <summary>
        /// None is zero, so an unset notification field reads as no notification.
        /// </summary>
        None = 0,
        New,
        Stale,
        Dirty,
        Conflicted,
        Deleted,
        EditStarted,
        EditCompleted,
        Removed,
        Added,
        Reset,
        AddedChild
    }

    /// <param name="force">
    /// Whether update to run unconditionally
    /// </param>
    public delegate void UpdateHandler(
            bool force
    );

    /// <summary>
    /// Carries update notifications raised by a sender, with details in UpdateEventArgs.
    /// </summary>
    public delegate void UpdateEventHandler(
            object          sender,
            UpdateEventArgs args
    );
}
