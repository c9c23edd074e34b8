using System;

namespace Quarizo
{
	/// <summary>
	/// Implies that a class is displayable either within a list or
	/// within a tree.
	/// </summary>
	public interface IDisplayable
	{
		/// <summary>
		/// Gets the human-readable name of the displayable item. This is
		/// usually the file name or object name.
		/// </summary>
		string DisplayName { get; }

		/// <summary>
		/// Gets the human-readable type of the object (Schema).
		/// </summary>
		Type DisplayType { get; }

		/// <summary>
		/// Gets the human-readable format of the object.
		/// </summary>
		DataFormat DisplayFormat { get; }

		/// <summary>
		/// Occurs when the DisplayFormat property has changed.
		/// </summary>
		event EventHandler DisplayFormatChanged;
	}
}
