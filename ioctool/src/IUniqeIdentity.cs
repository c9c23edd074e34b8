/*
 * Gives an object a string identity that can be read and written.
 */
namespace Quarizo
{
	public interface IUniqeIdentity
	{
		string UniqueIdentity { get; set; }
	}
}
