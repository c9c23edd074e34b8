using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    /// <summary>
    /// List of module results. May be associated with a module definition.
    /// </summary>
   
    [Serializable]
    [XmlInclude(typeof(AuditModuleResult))]
    public class ModuleResultList : List<ModuleResult>
    {
        ModuleDefinition moduleInfo;

        /// <summary>
        /// Stored reference information for module that generated the result list.
        /// Will be supplied when the number of records in the list is sufficiently large.
        /// </summary>

        [XmlElement("module")]
        public ModuleDefinition ModuleInfo
        {
            get { return moduleInfo; }
            set { moduleInfo = value; }
        }

        /// <summary>
        /// Equals is overridden to compare based on ModuleInfo
        /// </summary>
        public override bool Equals(object obj)
        {
            ModuleResultList that = obj as ModuleResultList;
            if (that == null) return false;
            // Two lists are equal when their module definitions are equal, whatever items they
            // hold.
            return object.Equals(moduleInfo, that.moduleInfo);
        }

        /// <summary>
        /// GetHashCode is overridden to return the default since Equals is the one being overridden
        /// </summary>
        public override int GetHashCode()
        {
            // This keeps reference-based hashing, so two lists that compare equal can have
            // different hash codes, which matters for hash-based collections.
            return base.GetHashCode();
        }
    }
}
