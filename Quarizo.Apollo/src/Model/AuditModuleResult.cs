/*
 * Extends a module result with a configuration object, a filter list and a list of item list
 * references written as "auditdata" elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quarizo.Apollo;

namespace Quarizo.Model
{
    /// <summary>
    /// These XmlInclude registrations let the object-typed config element serialize as any of the
    /// three listed types.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ItemListReference))]
    [XmlInclude(typeof(ParameterListModuleConfig))]
    [XmlInclude(typeof(AnalysisConfig))]
    public class AuditModuleResult : ModuleResult
    {
        private object configuration;

        [XmlElement("config")]
        public object Configuration
        {
            get { return configuration; }
            set { configuration = value; }
        }

        private List<ItemListReference> auditDataList;

        private ExecuteModuleCommand.FilterModuleList filters;

        [XmlArray("filters")]
        [XmlArrayItem("filter")]
        public ExecuteModuleCommand.FilterModuleList Filters {
            get { return filters; }
            set { filters = value; }
        }

        /// <summary>
        /// XmlElement on a list writes one "auditdata" element per entry with no wrapping element.
        /// </summary>
        [XmlElement("auditdata")]
        public List<ItemListReference> AuditDataList
        {
            get { return auditDataList; }
            set { auditDataList = value; }
        }
    }
}
