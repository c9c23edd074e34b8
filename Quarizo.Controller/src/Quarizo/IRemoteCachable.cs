using System;

namespace Quarizo
{
    /// <summary>
    /// An object whose server state can be cached at the client.
    /// </summary>
    public interface IRemoteCachable
    {
        /// <summary>
        /// The key under which this object is cached.
        /// </summary>
        object GetCacheId();

        void Invalidate();

        bool NeverCache { get; }

        /// <summary>
        /// LastModified and ETag hold the validators used when checking freshness against the
        /// server.
        /// </summary>
        DateTime? LastModified { get; set; }

        string ETag { get; set; }
    }
}
