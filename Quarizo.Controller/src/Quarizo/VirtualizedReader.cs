using System;
using System.Collections;
using System.Collections.Generic;

using Quarizo.Web;

namespace Quarizo
{
    /// <summary>
    /// A reader over a server collection that can be opened, closed and read in full, with the
    /// virtualization options it inherits applied to what is returned.
    /// </summary>
    public interface IVirtualizedReader : IVirtualizable
    {
        bool IsOpen { get; }
        /// <summary>
        /// When true, Exception holds the terminal error and data already read should not be relied
        /// on.
        /// </summary>
        bool HasError { get; }
        /// <summary>
        /// Returns an Exception that was raised during processing and is treated as terminal.
        /// </summary>
        /// <remarks>
        /// If not null, there is no guarantee that the document retrieved by any of the GetXXX members
        /// will be of any use to the caller.
        /// Generally, the caller should respect the fact that an error has occured and not blindly retry the
        /// operation, rather presenting the error to the user.
        /// This check should be performed at a high-level, such as between batch downloads/transfers, or between
        /// the transfer of any one batch and examining the transmitted data.
        /// </remarks>
        Exception Exception { get; }
        /// <summary>
        /// Open and Close bracket the reader's lifetime; check HasError between batches rather than
        /// retrying blindly.
        /// </summary>
        void Open();
        void Close();

        IList<string> ItemTypes { get; }
        /// <summary>
        /// Returns items as a non-generic sequence; ItemTypes lists the item types it may contain.
        /// </summary>
        IEnumerable ReadAll();
        /// <summary>
        /// When false, the reader cannot apply paging, ordering or filtering and the options are
        /// not honoured.
        /// </summary>
        bool CanVirtualize { get; }
        /// <summary>
        /// Occurs before one or more virtualization options affecting this instance change.
        /// </summary>
        event EventHandler Invalidating;
        /// <summary>
        /// Occurs after one or more virtualization options affecting this instance change.
        /// </summary>
        event EventHandler Invalidated;
        /// <summary>
        /// Recompute any pending virtualization states based on option changes made.
        /// </summary>
        /// <returns>
        /// <c>true</c> if there were virtualization progress-related changes based on option changes made; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Raises the <see cref="Invalidating"/> event if there are any pending virtualization changes before recalculating the
        /// virtualization state and raised PropertyChanged on all affected states before raising the <see cref="Invalidated"/> event.
        /// </remarks>
        bool Invalidate();
        /// <summary>
        /// Placeholder items stand in for rows not yet loaded or rows whose load failed, so bound
        /// lists keep their length.
        /// </summary>
        object GetDefaultItem();
        object GetErrorItem();
    }
    /// <summary>
    /// Lets an object expose the reader that backs its data without revealing its own type.
    /// </summary>
    public interface IVirtualizedReaderProvider
    {
        IVirtualizedReader Reader { get; }
    }

    /// <summary>
    /// Set of well-known constants defining the Quarizo Intelligent Response URI schemes and namespaces.
    /// </summary>
    public static class Mir
    {
        /// <summary>Name of the Quarizo Intelligent Response URI scheme.</summary>
        public const string UriScheme = "mir";

        /// <summary>
        /// XML namespace used with the mir URI scheme; changing it breaks documents already written
        /// with it.
        /// </summary>
        public const string NamespaceURI = "urn:quarizo-intelligent-response";
    }

}
