using System;

namespace Quarizo
{
    /// <summary>
    /// An interface that indicates an object is accessible and exposes the last accessed data.
    /// </summary>
    public interface ITimeAudited : ITimeStamped
    {
        /// <summary>
        /// The last date that this resource was accessed.
        /// </summary>
        DateTime Accessed{ get; }
    }

}
