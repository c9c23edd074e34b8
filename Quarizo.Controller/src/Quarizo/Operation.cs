using System;
using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Operation defines well-known operational constraints for a request to a virtualized repository.
    /// </summary>
    [Flags]
    public enum Operation
    {
        /// <summary>
        /// No well-known operational constraint has been specified.
        /// No delta has been specified and the response is identical to a standard GET request response.
        /// </summary>
        [HeaderEnum("none")]
        None = 0,
        /// <summary>
        /// One window (of a PAGE aggregate) resource over an ordered (ORDER) collection of resources has been specified.
        /// Paging direction, starting index and page size must be specified.
        /// </summary>
        [HeaderEnum("page")]
        Page = 0x01,
        /// <summary>
        /// A single-sorted (ORDER) aggregate collection over an unsorted collection of resources has been specified.
        /// Ordering direction must be specified.
        /// </summary>
        [HeaderEnum("order")]
        Order = 0x02,
        /// <summary>
        /// A virtualized collection of resources filtered by aggregate (FILTER) criteria has been specified.
        /// Filter criteria must be specified in the request message.
        /// </summary>
        [HeaderEnum("filter")]
        Filter = 0x04,
        /// <summary>
        /// Using an MRSP envelope to return rows of data as transported by the underlying Apollo protocol.
        /// </summary>
        [HeaderEnum("rows")]
        Rows = Page | Filter
    }
}
