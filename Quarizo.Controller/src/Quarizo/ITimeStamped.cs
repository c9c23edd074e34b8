using System;

namespace Quarizo
{
    /// <summary>
    /// An interface that indicates an object is stamped with creation and update dates.
    /// </summary>
    public interface ITimeStamped
    {
        /// <summary>
        /// The date that the object was last updated.
        /// </summary>
        DateTime Updated { get; }

        /// <summary>
        /// The creation date for the object.
        /// </summary>
        DateTime Created{ get; }

    }

}
