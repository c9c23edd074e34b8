namespace Quarizo
{
    /// <summary>
    /// An interface to indicate that an object is bound to a resource container.
    /// </summary>
    public interface IResourceContainerBound
    {
        /// <summary>
        /// The container this object is bound to.
        /// </summary>
        IResourceContainer Container { get; set; }
    }
}
