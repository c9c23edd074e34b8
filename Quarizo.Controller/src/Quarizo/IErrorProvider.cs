namespace Quarizo
{
    /// <summary>
    /// An interface to indicate error notification.
    /// </summary>
    public interface IErrorProvider
    {
        /// <summary>
        /// Event representing a terminal asynchronous IO exception.
        /// </summary>
        event System.IO.ErrorEventHandler Error;

    }
}
