/*
 * List of module results tagged with the module definition they belong to; XmlInclude lets the XML
 * serializer handle AuditModuleResult entries in it.
 */
using System;
using System.Collections.Generic;
using Quarizo.Model;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	/// <summary>
	/// Strongly typed collection of ModuleResult objects.
	/// </summary>
	[Serializable()]
    [XmlInclude(typeof(AuditModuleResult))]
	public class ModuleResultList : List<ModuleResult>
	{
        #region Properties...

        private ModuleDefinition moduleInfo;
        [XmlElement("module")]
        public ModuleDefinition ModuleInfo
        {
            get { return this.moduleInfo; }
            set { this.moduleInfo = value; }
        }
        #endregion

		#region IEquatable<ModuleResultList> Members

		/// <summary>
		/// Two lists count as equal when their ModuleInfo values are equal; the result entries
		/// themselves are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			ModuleResultList rhs = obj as ModuleResultList;
			if (rhs == null)
				return false;
			else
				return Object.Equals(this.moduleInfo, rhs.moduleInfo);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
