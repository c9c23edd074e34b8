using System;

namespace Quarizo
{
	/// <summary>
	/// Command that exposes command status events.
	/// </summary>
	public interface IAsyncCommand : ICommand
	{
		/// <summary>
		/// Raised before the task is actually executed.
		/// </summary>
		event EventHandler RunStarted;

		/// <summary>
		/// Gets or sets a value indicating whether to show a progress indicator while
		/// the operation is waiting for the task to complete.
		/// </summary>
		bool ReportStartAsProgress { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show a progress indicator while
		/// the operation is waiting for the task results.
		/// </summary>
		bool ReportCompletedAsProgress { get; set; }

		/// <summary>
		/// Starts a run of an asynchronous task.
		/// </summary>
		void StartRun();
	}
}
