using Quarizo;

namespace Quarizo.Model
{
    /// <summary>
    /// Enumerates actions to take on import
    /// </summary>
    public enum ImportAction
    {
        /// <summary>
        /// Add is zero, so an unset action means the item is added.
        /// </summary>
        Add = 0,
        Replace,
        Skip
    }

    /// <summary>
    /// Enumerates status of import
    /// </summary>
    public enum ImportStatus
    {
        /// <summary>
        /// New is zero, so an item counts as new until marked Existing.
        /// </summary>
        New = 0,
        Existing
    }

    /// <summary>
    /// Enumerates kinds of support for import
    /// </summary>
    public enum ImportSupport
    {
        /// <summary>
        /// None is zero, so an unset value means the item cannot be imported.
        /// </summary>
        None = 0,
        Full,
        ReadOnly
    }
}
