using System;

namespace Quarizo.Core
{
	/// <summary>
	/// Used to specify an extension point for the Result model.
	/// </summary>
	public class ResultAttribute : Attribute
	{
		/// <summary>
		/// Marker attribute with no parameters; it takes no arguments and holds no state.
		/// </summary>
		public ResultAttribute()
		{
		}
	}
}
