/*
 * Describes a runnable command that is given an output StreamWriter and a list of
 * IndicatorOfCompromise items to export.
 */
using System.Collections.Generic;
using Quarizo.Model;
using System.IO;

namespace Quarizo
{
	public interface IIocListExportCommand : ICommand, IRunnable
	{
		StreamWriter OutputStream { get; set; }
		IList<IndicatorOfCompromise> IocsToExport { get; set; }
	}
}
