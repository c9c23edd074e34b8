using System;
using System.ComponentModel;

using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// A collection of resources that can be addressed, updated synchronously and asynchronously,
    /// copied, displayed, bound as a list source and cloned.
    /// </summary>
    public interface IResourceContainer : IAddressable, 
                                          IUpdatable, 
                                          IUpdatableAsync, 
                                          ICopyable, 
                                          IDisplayable, 
                                          IListSource,
                                          ICloneable
    {
        /// <summary>
        /// Determines whether the container has items in it or not.
        /// </summary>
        /// <returns></returns>
        bool HasItems();

        /// <summary>
        /// Returns true if the client has permission to create a resource
        /// in this container.
        /// </summary>
        /// <returns></returns>
        bool CanCreate();

        /// <summary>
        /// Returns true if the client has permission to create a resource of a 
        /// given type in this container.
        /// </summary>
        /// <returns></returns>
        bool CanCreate( Type type );

        /// <summary>
        /// Creates an empty resource within this container.
        /// </summary>
        /// <remarks>
        /// If the container supports a single type of resource, the new resource will
        /// have the correct type.  In these cases, the container does not provide
        /// any means to create a resource with a different type.  Containers that
        /// support multiple types of resources can create instances of any type
        /// via the Create( Type type ).
        /// </remarks>
        Resource Create();

        /// <summary>
        /// Creates an empty resource of a given type within this container.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <remarks>
        /// Derivatives should use instance of() and throw if an unsupported type
        /// is supplied.
        /// </remarks>
        Resource Create( Type type );

        /// <summary>
        /// Gets an indication of the type of resource performed 
        /// by this container.  This can be used by containers
        /// that only host a single type of resource to determine what type
        /// resources it hosts.
        /// </summary>
        Type ResourceType { get; }

        /// <summary>
        /// Removes an indicated resource.
        /// </summary>
        /// <param name="item"></param>
        void Remove( object item );

        /// <summary>
        /// Indicates how many items are in the container.  This is not the
        /// same as the total possible # of items that could be in a 
        /// filtered result.
        /// </summary>
        /// <returns></returns>
        int GetCount();
    }
}
