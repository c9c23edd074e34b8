/*
 * Describes a runnable import command with a file pattern, description and settable path.
 */
namespace Quarizo
{
	public interface IIocFileImportCommand : ICommand, IRunnable
	{
		string FilePattern { get; }
		string FileDescription { get; }
		string Path { get; set; }
	}
}
