namespace Quarizo
{
    /// <summary>
    /// An interface to indicate data is refreshable.
    /// </summary>
    public interface IUpdatable
    {
        /// <summary>
        /// Refreshes state synchronously.
        /// </summary>
        void Update( );
        void Update( bool force );
    }
}
