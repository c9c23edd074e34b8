using System.Collections.Generic;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// NOTICE:  This is a temporary interface and may be replaced by
    /// the framework.
    /// 
    /// Indicates that a given resource provides a set of ResourceContainers 
    /// so that the resource can present these containers at the client, 
    /// as part of its children (i.e., as part of its explorable representation).
    /// </summary>
    public interface IResourceContainerSource
    {
        /// <summary>
        /// The containers this resource shows among its children.
        /// </summary>
        IEnumerable<IResourceContainer> GetResourceContainers();
    }
}
