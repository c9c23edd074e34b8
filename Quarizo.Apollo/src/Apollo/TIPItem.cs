/*
 * Maps one indicator match record to a tipItem XML element. Each string property becomes a child
 * element whose name differs from the property name. RowList becomes a rowList wrapper holding one
 * row element per number, and Issues nests an IssueList. Identity, creation time, row id and
 * anomalies come from ItemBase, and XsdDataFormat registers the type under ItemBase.SchemaBase.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Quarizo.Apollo
{
    /// <summary>
    /// Represents a Threat Indicator Programming (TIP) item; that is, 
    /// an item that records the match of a particular indicator
    /// program against a host.
    /// </summary>
    [XmlRoot("tipItem")]
    [XsdDataFormat(ItemBase.SchemaBase, "mir.tipitem",
        ContainerName="itemList", Priority=0, MemberOf="ResultDataOnly")]
    public class TIPItem : ItemBase
    {
        string indicatorName;
        string indicatorHref;
        string hostName;
        string hostHref;
        string auditResultHref;
        string docHref;
        string contentHref;
        List<UInt64> rows;
        Model.IssueList issues;

        [XmlElement("sig_name")]
        public string IndicatorName
        {
            get { return this.indicatorName; }
            set { this.indicatorName = value; }
        }

        [XmlElement("sig_ident")]
        public string IndicatorHref
        {
            get { return this.indicatorHref; }
            set { this.indicatorHref = value; }
        }

        [XmlElement("host_name")]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }

        [XmlElement("host_ident")]
        public string HostHref
        {
            get { return this.hostHref; }
            set { this.hostHref = value; }
        }

        [XmlElement("audit_result")]
        public string AuditResultHref
        {
            get { return this.auditResultHref; }
            set { this.auditResultHref = value; }
        }

        [XmlElement("document")]
        public string DocumentHref
        {
            get { return this.docHref; }
            set { this.docHref = value; }
        }

        [XmlElement("content")]
        public string ContentHref
        {
            get { return this.contentHref; }
            set { this.contentHref = value; }
        }

        /// <summary>
        /// XmlArray with XmlArrayItem writes a rowList wrapper containing row elements; for
        /// example, rows 3 and 7 become two row children. A null list leaves the element out.
        /// </summary>
        [XmlArray("rowList")]
        [XmlArrayItem("row")]
        public List<UInt64> RowList
        {
            get { return this.rows; }
            set { this.rows = value; }
        }

        [XmlElement("issues")]
        public Model.IssueList Issues 
        {
            get { return this.issues; }
            set { this.issues = value; }
        }

        /// <summary>
        /// Every field starts null. XmlSerializer uses this parameterless constructor before
        /// filling fields from the XML.
        /// </summary>
        public TIPItem()
        {}
    }
}
