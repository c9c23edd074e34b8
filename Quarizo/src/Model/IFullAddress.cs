using System;

namespace Quarizo.Model
{
	/// <summary>
	/// Implies that a class exposes an address.
	/// </summary>
	public interface IAddressable
	{
		/// <summary>
		/// Gets or sets an address identifying a logical or physical
		/// target to perform an operation.
		/// </summary>
		/// <remarks>
		/// For mirroring workers, this is a source path. For apply workers,
		/// this is a destination path. Subclasses must be aware that this
		/// value could be a relative path or an absolute path depending on
		/// superclass implementations of the assignment of this value. For
		/// example, this value could be derived from the host/port properties
		/// of an FtpLocation.
		/// </remarks>
		string Address { get; set; }
	}

	/// <summary>
	/// Provides an interface to expose the complete address of a location.
	/// </summary>
	public interface IFullAddressProvider : IAddressable
	{
		/// <summary>
		/// Gets the full address of the location as a URI.
		/// </summary>
		Uri FullAddress { get; }
	}
}
