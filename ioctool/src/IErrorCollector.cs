/*
 * Declares a bindable, change-notifying collection contract for recording exceptions with their
 * context, clearing them, and reading back a summary, details and a detail limit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarizo
{
	public interface IErrorCollector : IBindingList, INotifyPropertyChanged
	{
		void ResetErrors();
		void AddError(string context, Exception ex);

		bool HasErrors { get; }
		int MaxErrorsInDetails { get; set; }
		ICollection<Exception> CollectedErrors { get; }
		string ErrorSummary { get; }
		string ErrorDetails { get; }
	}
}
