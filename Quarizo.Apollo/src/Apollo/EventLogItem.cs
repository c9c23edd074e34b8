/*
 * Holds one event-log record as a flat set of fields, each exposed through a get/set property.
 * Each property's XmlElement name fixes the element it maps to, and its DisplayAttribute supplies
 * a label. Nothing here validates or computes anything: a serializer or caller fills the
 * properties, and readers get the same values back. ReadOnly(true) on every property is only a
 * component-model hint for editors; the setters stay public, so code and deserialization can still
 * assign them. Element names mix casing, such as "EID" beside "log", and XML name matching is
 * case-sensitive, so editing an attribute string changes which elements are read and written.
 */
using System;

namespace Quarizo.Apollo
{
    [Quarizo.XsdDataFormat("http://schemas.quarizo.com/2010/09/",
        "mir.w32eventlogs", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class EventLogItem : Quarizo.Apollo.ItemBase
    {
        /// <summary>
        /// The Int64 fields (this one, index, categoryNum and reserved) default to 0. A record
        /// whose element was absent therefore reads the same as one whose value really is 0.
        /// </summary>
        private System.Int64 eID;
        private System.String log;
        private System.String correlationActivityId;
        private System.String correlationRelatedActivityId;
        private System.String executionProcessId;
        private System.String executionThreadId;
        private System.Int64 index;
        private System.String type;
        private System.Int64 categoryNum;
        /// <summary>
        /// Nullable, so an unset generated or write time stays null instead of reading as
        /// DateTime.MinValue, the default of a plain DateTime.
        /// </summary>
        private System.Nullable<System.DateTime> genTime;
        private System.Nullable<System.DateTime> writeTime;
        private System.Int64 reserved;
        private System.String source;
        private System.String machine;
        private System.String user;
        private System.String category;
        private System.String message;
        /// <summary>
        /// Kept as a list of strings rather than one string; the UnformattedMessage property writes
        /// it as an XML array instead of a single element.
        /// </summary>
        private Quarizo.Apollo.ItemBase.StringList unformattedMessage;
        private byte[] blob;

        /// <summary>
        /// The element is named "EID" in upper case while most other elements here start lower
        /// case; incoming XML must match this exact spelling for the value to be read.
        /// </summary>
        [System.Xml.Serialization.XmlElement("EID")]		
        [Quarizo.DisplayAttribute(SingularNoun = "EID")]
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 EID
        {
            get { return this.eID; }
            set { this.eID = value; }
        }

        [System.Xml.Serialization.XmlElement("log")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Log")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String Log
        {
            get { return this.log; }
            set { this.log = value; }
        }

        /// <summary>
        /// The element name ends in "Id" while the property ends in "ID". Only the attribute string
        /// reaches the XML, so renaming the property leaves the output unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElement("CorrelationActivityId")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Correlation Activity ID")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String CorrelationActivityID
        {
            get { return this.correlationActivityId; }
            set { this.correlationActivityId = value; }
        }

        [System.Xml.Serialization.XmlElement("CorrelationRelatedActivityId")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Correlation Related Activity ID")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String CorrelationRelatedActivityId
        {
            get { return this.correlationRelatedActivityId; }
            set { this.correlationRelatedActivityId = value; }
        }

        [System.Xml.Serialization.XmlElement("ExecutionProcessId")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Execution Process ID")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String ExecutionProcessId
        {
            get { return this.executionProcessId; }
            set { this.executionProcessId = value; }
        }

        [System.Xml.Serialization.XmlElement("ExecutionThreadId")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Execution Thread ID")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String ExecutionThreadId
        {
            get { return this.executionThreadId; }
            set { this.executionThreadId = value; }
        }

        [System.Xml.Serialization.XmlElement("index")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Index")]
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

        [System.Xml.Serialization.XmlElement("type")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Type")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        [System.Xml.Serialization.XmlElement("categoryNum")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Category Number")]
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 CategoryNum
        {
            get { return this.categoryNum; }
            set { this.categoryNum = value; }
        }

        /// <summary>
        /// Null means no generated time was set. Code that formats or compares this value must
        /// check HasValue first, or reading Value throws.
        /// </summary>
        [System.Xml.Serialization.XmlElement("genTime")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Generated Time")]
        [System.ComponentModel.ReadOnly(true)]
        public System.Nullable<System.DateTime> GenTime
        {
            get { return this.genTime; }
            set { this.genTime = value; }
        }

        [System.Xml.Serialization.XmlElement("writeTime")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Write Time")]
        [System.ComponentModel.ReadOnly(true)]
        public System.Nullable<System.DateTime> WriteTime
        {
            get { return this.writeTime; }
            set { this.writeTime = value; }
        }

        [System.Xml.Serialization.XmlElement("reserved")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Reserved")]
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 Reserved
        {
            get { return this.reserved; }
            set { this.reserved = value; }
        }

        [System.Xml.Serialization.XmlElement("source")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Source")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        [System.Xml.Serialization.XmlElement("machine")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Machine")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String Machine
        {
            get { return this.machine; }
            set { this.machine = value; }
        }

        [System.Xml.Serialization.XmlElement("user")]		
        [Quarizo.DisplayAttribute(SingularNoun = "User")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String User
        {
            get { return this.user; }
            set { this.user = value; }
        }

        [System.Xml.Serialization.XmlElement("category")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Category")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String Category
        {
            get { return this.category; }
            set { this.category = value; }
        }

        [System.Xml.Serialization.XmlElement("message")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Message")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

		/// <summary>
		/// XmlArray wraps the list in an unformattedMessage element. No XmlArrayItem is given, so
		/// each entry takes the default element name for the list's item type. The two
		/// DisplayAttribute instances hide it both by default and in the grid context.
		/// </summary>
		[System.Xml.Serialization.XmlArray("unformattedMessage")]
        [Quarizo.DisplayAttribute(SingularNoun = "Unformatted Message", Hide = true)]
        [Quarizo.DisplayAttribute(Context = "grid", Hide = true)]
        [System.ComponentModel.ReadOnly(true)]
        public Quarizo.Apollo.ItemBase.StringList UnformattedMessage
        {
            get { return this.unformattedMessage; }
            set { this.unformattedMessage = value; }
        }

        /// <summary>
        /// XmlSerializer writes a byte array as base64 text, so the element grows by about a third;
        /// for example, 300 bytes become 400 characters. Like UnformattedMessage, it is hidden by
        /// default and in the grid.
        /// </summary>
        [System.Xml.Serialization.XmlElement("blob")]
        [Quarizo.DisplayAttribute(SingularNoun = "Blob", Hide = true)]
        [Quarizo.DisplayAttribute(Context = "grid", Hide = true)]
        [System.ComponentModel.ReadOnly(true)]
        public byte[] Blob
        {
            get { return this.blob; }
            set { this.blob = value; }
        }
    }
}
