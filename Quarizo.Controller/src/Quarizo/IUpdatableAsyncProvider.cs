using System.Collections.Generic;

namespace Quarizo
{
    /// <summary>
    /// An interface that provides IUpdatableAsync items for asynchronous updating.
    /// </summary>
    public interface IUpdatableAsyncProvider
    {
        /// <summary>
        /// Enumerates the items to update asynchronously.
        /// </summary>
        IEnumerable<IUpdatableAsync> EnumUpdatableAsyncs();
    }
}
