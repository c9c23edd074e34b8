namespace Quarizo
{
    /// <summary>
    /// Contains various HTTP request methods.
    /// </summary>
    public class HttpMethod
    {
        /// <summary>
        /// The HTTP DELETE method.
        /// </summary>
        public const string Delete = "DELETE";

        /// <summary>
        /// The HTTP GET method.
        /// </summary>
        public const string Get = "GET";

        /// <summary>
        /// The HTTP PUT method.
        /// </summary>
        public const string Put = "PUT";

        /// <summary>
        /// The HTTP POST method.
        /// </summary>
        public const string Post = "POST";

        /// <summary>
        /// The HTTP HEAD method.
        /// </summary>
        public const string Head = "HEAD";
    }
}
