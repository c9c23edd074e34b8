namespace Quarizo.Model
{
    /// <summary>
    /// Defines methods to retrieve query info from implementing objects
    /// </summary>
    /// <remarks>
    /// Can be implemented by a class which includes one of the following Resources:
    /// IQueryResource, IQueryTriggeredResource, IQueryRevisionResource
    /// </remarks>
    public interface IQueryByAddress
    {
        /// <summary>
        /// Validates whether Query has been populated.
        /// </summary>
        bool HasQuery { get; }

        /// <summary>
        /// Returns the Query address of this object, including Query URL.
        /// </summary>
        string GetAddressWithQuery();

        /// <summary>
        /// Returns the Query address of this object, without any Query URL.
        /// </summary>
        string GetAddressNoQuery();
    }
}
