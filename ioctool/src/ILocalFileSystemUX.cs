/*
 * Abstracts file and folder dialogs so callers can ask for directory, open and save paths without
 * depending on a particular UI.
 */
using System.Collections.Generic;

namespace Quarizo
{
	public interface ILocalFileSystemUX
	{
		/// <summary>
		/// Builds a filter string from descriptions mapped to their file patterns, for the filter
		/// argument of the open and save methods.
		/// </summary>
		string GetFilterForDescriptionPatternMap(IDictionary<string, IEnumerable<string>> descriptionToPatternsMap);

		string ShowSelectDirectoryUX(string description, string startingDir, bool? allowCreateFolder);
		string[] ShowOpenFileUX(string title, string startingPath, bool? multiselect, string filter);
		string ShowSaveFileUX(string title, string startingPath, string defaultExt, bool? addExt, bool? overwritePrompt);
		string ShowSaveFileUX(string title, string startingPath, string defaultExt, bool? addExt, bool? overwritePrompt, string filter, out int filterIndex);
	}
}
