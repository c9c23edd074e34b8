/*
 * Marks an object that is given an ILocalFileSystemUX through a settable property.
 */
namespace Quarizo
{
	public interface ILocalFileSystemUXUser
	{
		ILocalFileSystemUX LocalFileSystemUX { get; set; }
	}
}
