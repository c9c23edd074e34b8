using System;
using System.Collections.Generic;

namespace Quarizo
{
    /// <summary>
    /// Generic list of headers.
    /// </summary>
    public class HeaderList : List<Header>
    {
        #region Constructors
        /// <summary>
        /// Creates a new instance of the HeaderList class.
        /// </summary>
        public HeaderList()
        {
        }

        /// <summary>
        /// Creates a new instance of the HeaderList class with the elements of the specified collection.
        /// </summary>
        /// <param name="collection">The collection of headers to add.</param>
        public HeaderList(IEnumerable<Header> collection)
            : base(collection)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Determines whether the header list contains a header with the specified header name (using a
        /// culture-invariant string comparison).
        /// </summary>
        /// <param name="header">The header to search for.</param>
        /// <returns>true if a header with the specified name could be found; false otherwise.</returns>
        public bool IsDefined(string header)
        {
            // The default comparison is case-sensitive. Pass StringComparison.OrdinalIgnoreCase or
            // similar for matching that ignores case.
            return IsDefined(header, StringComparison.InvariantCulture);
        }

        /// <summary>
        /// Determines whether the header list contains a header with the specified header name using the specified
        /// <see cref="System.StringComparison"/> enum.
        /// </summary>
        /// <param name="header">The header to search for.</param>
        /// <param name="sc">The comparison method to use when comparing header names.</param>
        /// <returns>true if a header with the specified name could be found; false otherwise.</returns>
        public bool IsDefined(string header, StringComparison sc)
        {
            // Any header whose Name is null throws here. The search is a linear scan that stops at
            // the first match.
            return Find(delegate(Header h) { return h.Name.Equals(header, sc); }) != null;
        }
        #endregion
    }
}
