using System;
using System.Xml.Serialization;
using Quarizo.Model;

namespace Quarizo.Model
{
	/// <summary>
	/// Stores the identifier of a type (class) and the parameters to pass
	/// to its constructor.
	/// </summary>
	[Serializable()]
	public class ParameterListModuleConfig
	{
		#region Constructors...
		public ParameterListModuleConfig() { }

		public ParameterListModuleConfig(ParameterList parameters)
		{
			this.parameters = parameters;
		}
		#endregion

		#region Properties...
		private ParameterList parameters;
		/// <summary>
		/// Parameters passed to constructor.
		/// </summary>
		[XmlArray("parameters")]
		[XmlArrayItem("param")]
		public ParameterList Parameters
		{
			get { return this.parameters; }
			set { this.parameters = value; }
		}

		#endregion

		#region Equals...
		/// <summary>
		/// Only the parameter lists are compared, so two configs with equal parameters are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			ParameterListModuleConfig rhs = obj as ParameterListModuleConfig;
			if (rhs == null)
				return false;
			else
			{
				bool b = CollectionUtils.CollectionsEqual(this.parameters, rhs.parameters);
				return b ;
			}
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
    }
}
