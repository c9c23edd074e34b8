using System;

namespace Quarizo.Model
{
	/// <summary>
	/// An addressable attribute that specifies an entity address.
	/// </summary>
	public class AddressAttribute : Attribute
	{
	}
}
