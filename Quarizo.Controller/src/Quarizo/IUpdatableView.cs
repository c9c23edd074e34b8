namespace Quarizo
{

    /// <summary>
    /// An interface to indicate updatable that supports a view.  This
    /// generally implies the presence of a query, etc.
    /// </summary>
    public interface IUpdatableView
    {
        /// <summary>
        /// Updates the existing view.
        /// </summary>
        void UpdateView();

        /// <summary>
        /// Updates the existing view.  When forced, the client's
        /// idea of whether a entity is out of date with respect
        /// to the server's idea is not consulted.
        /// </summary>
        void UpdateView( bool force );

        /// <summary>
        /// Indicates that the UPdateView() operation has completed.
        /// </summary>
        event UpdateEventHandler UpdateViewCompleted;
    }
}
