/*
 * Exposes an indicator's ID and operator as read-only string properties under the "Indicator"
 * category.
 */
using System.ComponentModel;

namespace IndicatorEditor
{
	public class IndicatorProperty
	{
		/// <summary>
		/// Both fields start as null until they are assigned.
		/// </summary>
		string _id = null;
		string _operator = null;

		[ReadOnly(true),
			Category("Indicator"),
			Description("Unique ID of the Indicator Item")]
		public string ID
		{
			get { return _id; }
			set { _id = value; }
		}

		[ReadOnly(true),
			Category("Indicator"),
			Description("Operator")]
		public string Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

	}
}
