using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo
{   
    /// <summary>
    /// Something that can be explored.
    /// </summary>
    public interface IExplorable : IDisplayable
    {
        /// <summary>
        /// Determines whether or not the object should be displayed as containing
        /// a flattened view of its children.  Practically speaking, this is to offset
        /// the GUI conventions among file systems which endorse expanded versus contracted
        /// containership.
        /// 
        /// True means the container should expose its nested children.
        /// False means the container expose an expander.  Upon expanding, the nested children
        /// are exposed at the next level.
        /// </summary>
        [Browsable(false)]
        bool DisplayChildren { get; }

        /// <summary>
        /// Synchronously determines whether something has any children.
        /// This method makes no assumptions as to the physical presence of a parent-child
        /// relationship.  Derivative classes need only provide reasonably accurate indications
        /// of some notional children so that GUI elements will be able to expand such
        /// elements.
        /// </summary>
        [Browsable(false)]
        bool HasChildren { get; }

        /// <summary>
        /// Gets children. The type of objects returned is not necessarily homogenous.
        /// </summary>
        /// <returns></returns>
        IList<IDisplayable> GetChildren();
    }
}
