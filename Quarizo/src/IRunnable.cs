namespace Quarizo
{
	/// <summary>
	/// Describes something that can be run as a synchronous task.
	/// </summary>
	public interface IRunnable
	{
		/// <summary>
		/// Runs the object's business logic.
		/// </summary>
		void Run();
	}
}
