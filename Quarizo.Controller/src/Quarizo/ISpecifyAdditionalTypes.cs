using System;

namespace Quarizo
{
    /// <summary>
    /// An interface that allows an object to supply additional types it knows
    /// about.  This is used for object Xml serialization so that the serializer
    /// can recognize object derivers and act appropriately.
    /// </summary>
    public interface ISpecifyAdditionalTypes
    {
        /// <summary>
        /// Gets or sets additional types that may be deserialized.
        /// </summary>
        Type []AdditionalTypes { get; set; }
    }
}
