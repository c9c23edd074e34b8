using System;

namespace Quarizo
{
	/// <summary>
	/// Describes a command that executes.
	/// </summary>
	public interface ICommand : IRunnable
	{
		/// <summary>
		/// Raised after the command is completely executed.
		/// </summary>
		event EventHandler RunCompleted;

		/// <summary>
		/// Checks that the requirements of the command are met.
		/// </summary>
		void CheckRequirements();

		/// <summary>
		/// Gets the exception that occurred.
		/// </summary>
		Exception Exception { get;}

		/// <summary>
		/// Gets the result object
		/// </summary>
		object Result { get; }
	}
}
