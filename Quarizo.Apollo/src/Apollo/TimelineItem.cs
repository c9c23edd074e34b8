/*
 * Holds one timeline entry for XML serialization under a TimelineItem root element. Each property
 * maps to a child element, sometimes under a different name, as Source does to resourcehref and
 * ItemXml to summary, and each is marked read-only for property editors. The XsdDataFormat
 * attribute links the type to the mir.timeline schema, puts entries in an itemList container and
 * adds the type to the ResultDataOnly set that ApolloDataFormat.ResultDataOnly returns.
 */
using System;
using System.Xml.Serialization;

namespace Quarizo.Apollo
{
    [XmlRoot("TimelineItem")]
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.timeline", ContainerName = "itemList", Priority = 0, MemberOf="ResultDataOnly")]
    public class TimelineItem : ItemBase
    {
        // resourcehref
        private string source;
        [Display(SingularNoun="Source")]
        [System.ComponentModel.ReadOnly(true)]
        [XmlElement("resourcehref")]
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        // uid
        string uid;
        [Display(SingularNoun="UID")]
        [XmlElement("uid")]
        [System.ComponentModel.ReadOnly(true)]
        public string Uid
        {
            get { return uid; }
            set { uid = value; }
        }

        // time
        DateTime time;
        /// <summary>
        /// XmlSerializer writes this as an xs:dateTime value; if the time element is missing on
        /// read, the field stays at DateTime.MinValue.
        /// </summary>
        [XmlElement("time")]
        [System.ComponentModel.ReadOnly(true)]
        [Display(SingularNoun="Time")]
        public DateTime Time
        {
            get { return time; }
            set { time = value; }
        }

        // type
        string sourceItemType;
        [System.ComponentModel.ReadOnly(true)]
        [Display(SingularNoun = "Source Item Type")]
        [XmlElement("type")]
        public string SourceItemType
        {
            get { return sourceItemType; }
            set { sourceItemType = value; }
        }

        // field
        string sourceField;
        [System.ComponentModel.ReadOnly(true)]
        [Display(SingularNoun = "Source Field")]
        [XmlElement("field")]
        public string SourceField
        {
            get { return sourceField; }
            set { sourceField = value; }
        }
 
        // summary
        string itemXml;
        /// <summary>
        /// As a Display attribute without a Context, this becomes PropertyField's default display
        /// attribute: Hide=true makes GetVisible return false for every context that has no own
        /// entry, and Type=typeof(ItemBase) is copied into DisplayType.
        /// </summary>
        [XmlElement("summary")]
        [Display(SingularNoun = "Item Summary", Type=typeof(ItemBase), Hide=true)]
        [System.ComponentModel.ReadOnly(true)]
        public string ItemXml
        {
            get { return itemXml; }
            set { itemXml = value; }
        }
    }
}
