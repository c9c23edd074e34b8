using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// NOTICE:  This is a temporary interface and may be replaced by
    /// the framework.
    /// 
    /// Indicates that the object lives in a hierarchy.  An example of this
    /// is probably that the object would exposed a notion of 'parent'.
    /// </summary>
    public interface ILivesInHierarchy
    {
        /// <summary>
        /// Returns the parent resource or null if this resource is the root.
        /// </summary>
        Resource ParentResource { get; }
    }
}
