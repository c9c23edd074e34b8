using System;

namespace Quarizo
{
	/// <summary>
	/// Describes a class that supports validation of its current state.
	/// </summary>
	public interface IValidatable
	{
		/// <summary>
		/// Raised when a condition that cannot be reported as an exception
		/// occurs.
		/// </summary>
		event EventHandler<ValidateEventArgs> ValidationError;

		/// <summary>
		/// Raised when a condition that cannot be reported as an exception
		/// occurs.
		/// </summary>
		event EventHandler<ValidateEventArgs> ValidationWarning;

		/// <summary>
		/// Validates the current state.
		/// </summary>
		void Validate();
	}
}
