using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo
{    
    /// <summary>
    /// Something that can be explored.
    /// </summary>
    public interface IContentable : IDisplayable
    {
        /// <summary>
        /// Determines if the client has any content sub-items (e.g., children).
        /// </summary>
        [Browsable(false)]
        bool HasContentChildren
        {
            get;
        }

        /// <summary>
        /// Determines whether this instance is able to provide content sub-items.
        /// </summary>
        [Browsable(false)]
        bool IsContentable
        {
            get;
        }

        /// <summary>
        /// Gets content children of this instance. Typically this would corresponsd
        /// to the file(s) extracted by an acquisition.
        /// </summary>
        /// <returns></returns>
        IList<IDisplayable> GetContentChildren( );
    }
}
