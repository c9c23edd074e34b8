/*
 * Enumerates IOC format kinds: Old, Encapsulated, Unencapsulated and Unknown.
 */
namespace Quarizo.Model
{
	public enum IOCFormat
	{
		Old,
		Encapsulated,
		Unencapsulated,
		Unknown
	}
}
