using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate that a Resource exposes its default container.
    /// </summary>
    public interface IProvideDefaultContainer
    {
        /// <summary>
        /// Gets the default container or null if there's no default container.
        /// </summary>
        IResourceContainer DefaultContainer { get; }
    }
}
