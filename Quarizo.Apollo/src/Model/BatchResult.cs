/*
 * Models a batch result for XML: edit and cancel addresses as attributes, processor details and
 * the list of module results. The processor is typed as the abstract BatchProcessorInfo;
 * XmlInclude registers AgentManagerInfo so it can be read and written in that place. Equality for
 * processors depends only on their issues reference; for results it depends on module results and
 * processor. The display name and type are kept out of the XML.
 */
using System;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [Serializable]
    [XmlInclude(typeof(AgentManagerInfo))]
    public abstract class BatchProcessorInfo
    {
        private string name;
        private string version;
        /// <summary>
        /// Initialized, so Issues is non-null unless set to null explicitly.
        /// </summary>
        private IssueListReference issues = new IssueListReference();

        protected BatchProcessorInfo()
        {
        }

        [XmlAttribute("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [XmlAttribute("version")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        [XmlElement("issues")]
        public IssueListReference Issues
        {
            get { return issues; }
            set { issues = value; }
        }

        /// <summary>
        /// Name and version are ignored. ItemListReference has no Equals override, so object.Equals
        /// compares by reference: two processors are equal only when they share the same issues
        /// instance or both have none.
        /// </summary>
        public override bool Equals(object obj)
        {
            BatchProcessorInfo other = obj as BatchProcessorInfo;
            if (other == null)
                return false;
            return object.Equals(issues, other.issues);
        }

        /// <summary>
        /// Based on the same field as Equals, so equal processors hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            if (issues == null)
                return 0;
            return issues.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", name, version);
        }
    }

    [Serializable]
    public class AgentManagerInfo : BatchProcessorInfo
    {
        /// <summary>
        /// Initialized so a new manager has an empty module list rather than null.
        /// </summary>
        private ModuleInfoList modules = new ModuleInfoList();

        public AgentManagerInfo()
        {
            // Defaults for new instances; when read from XML, the name and version attributes
            // replace them.
            Name = "AgentManager";
            Version = "1.0";
        }

        [XmlArray("moduledefs")]
        [XmlArrayItem("moduledef")]
        public ModuleInfoList Modules
        {
            get { return modules; }
            set { modules = value; }
        }
    }

    [Serializable]
    [Display(SingularNoun = "batchresult", ImageKey = "batchresult")]
    [XmlRoot("batchresult")]
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "BatchResult")]
    public class BatchResult : Displayable
    {
        private string editAddress;
        private string cancelAddress;
        private BatchProcessorInfo batchProcessorInfo;
        private ModuleResultList moduleResults = new ModuleResultList();

        public BatchResult()
        {
        }

        [XmlAttribute("href")]
        public string EditAddress
        {
            get { return editAddress; }
            set { editAddress = value; }
        }

        [XmlAttribute("cancelHref")]
        public string CancelAddress
        {
            get { return cancelAddress; }
            set { cancelAddress = value; }
        }

        [XmlElement("processor")]
        public BatchProcessorInfo BatchProcessorInfo
        {
            get { return batchProcessorInfo; }
            set { batchProcessorInfo = value; }
        }

        [XmlArray("moduleresults")]
        [XmlArrayItem("moduleresult")]
        public ModuleResultList ModuleResults
        {
            get { return moduleResults; }
            set { moduleResults = value; }
        }

        /// <summary>
        /// Requires both module results and processor to match; object.Equals treats two nulls as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            BatchResult other = obj as BatchResult;
            if (ReferenceEquals(other, null))
                return false;
            return object.Equals(moduleResults, other.moduleResults)
                && object.Equals(batchProcessorInfo, other.batchProcessorInfo);
        }

        /// <summary>
        /// Uses only the processor, a field Equals also compares, so equal results get equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            if (batchProcessorInfo == null)
                return 0;
            return batchProcessorInfo.GetHashCode();
        }

        /// <summary>
        /// Both display overrides exist only to add XmlIgnore, so the base display values stay out
        /// of the serialized batch result.
        /// </summary>
        [XmlIgnore]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        [XmlIgnore]
        public override Type DisplayType
        {
            get { return base.DisplayType; }
            set { base.DisplayType = value; }
        }
    }
}
