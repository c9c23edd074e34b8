using Quarizo;
using System.ComponentModel;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// Something that can be viewed in a grid.
    /// </summary>
    public interface IGridable : IDisplayable
    {
        /// <summary>
        /// Gets a value that determines if this item can be viewed in a tabular form (i.e., grid view).
        /// </summary>
        [Browsable(false)]
        bool IsGridable { get; }

        /// <summary>
        /// Determines whether this item is a single record doc or not.
        /// </summary>
        [Browsable(false)]
        bool IsSingleRecordDoc { get; }
    }
}
