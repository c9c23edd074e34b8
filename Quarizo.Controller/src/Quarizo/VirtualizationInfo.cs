using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace Quarizo
{
    /// <summary>
    /// Information about retrieving a big list of providers from the Web/WMI/whatever
    /// </summary>
    [XmlRoot("virt", Namespace = "urn:quarizo-intelligent-response")]
    public class VirtualizationInfo
    {
        /// <summary>
        /// All headers can be modeled with objects and pulled out or added to this list
        /// </summary>
        VirtualizationHeaderCollection headers;

        /// <summary>
        /// Private backing delegate for HeadersChanged, so only this class can raise it.
        /// </summary>
        event EventHandler HeadersChangedInternal;

        public VirtualizationInfo()
        {
            // The object subscribes to its own event, so assigning Headers re-reads the header
            // values into the typed properties.
            this.HeadersChanged += new EventHandler(VirtualizationInfo_HeadersChanged);
        }

        void VirtualizationInfo_HeadersChanged(object sender, EventArgs e)
        {
            // A null collection or list is skipped, leaving the typed properties unchanged.
            if(Headers == null)
                return;
            if(Headers.Headers == null)
                return;

            // Headers are flattened into a name/value collection so ReadFrom can treat them like
            // request headers; for a repeated name the last value wins.
            NameValueCollection coll = new NameValueCollection();
            foreach(VirtualizationHeaderCollection.Header h in Headers.Headers)
            {
                coll[h.Name] = h.Value;
            }

            // ReadFrom only sets properties whose header is present, so values from absent headers
            // are kept.
            this.ReadFrom(coll);
        }

        [XmlElement("virt_headers")]
        public VirtualizationHeaderCollection Headers
        {
            get { return headers; }
            // The setter raises HeadersChanged on every assignment, including null or the same
            // instance.
            set 
            { 
                headers = value;
                this.OnHeadersChanged();
            }
        }

        public event EventHandler HeadersChanged
        {
            add { HeadersChangedInternal += value; }
            remove { HeadersChangedInternal -= value; }
        }

        protected virtual void OnHeadersChanged()
        {
            var hdlr = HeadersChangedInternal;
            if(hdlr != null)
                hdlr(this, EventArgs.Empty);
        }

        #region Helpers

        /// <summary>
        /// Formats a nullable value with Convert.ToString, or returns valueIfNull when it has no
        /// value.
        /// </summary>
        static string NullOr<T>(Nullable<T> n, string valueIfNull) where T : struct
        {
            return n.HasValue ? Convert.ToString(n.Value) : valueIfNull;
        }

        #endregion

        public override string ToString()
        {
            // A capability that is false or null prints as an empty string, so the capabilities
            // line may contain only spaces.
            return String.Format("Capabilities: {0} {1} {2}\r\nShowing {3} starting at {4} of a total of {5} (maximum {6} per page)\r\nFields: {7}\r\nOrder: {8}\r\n", 
                CanPage == true ? "page" : String.Empty,
                CanOrder == true ? "order" : String.Empty,
                CanFilter == true ? "filter" : String.Empty,
                NullOr(RecordCount, "<none>"),
                NullOr(StartIndex, "<none>"),
                NullOr(RecordTotal, "<none>"),
                NullOr(RecordMax, "<none>"),
                Fields, Order
                );
        }

        /// <summary>
        /// Null indicates unknown; true if this source supports virtualization of this value
        /// </summary>
        [XmlElement("canPage")]
        public bool? CanPage { get; set; }

        /// <summary>
        /// Null indicates unknown; true if this source supports ordering
        /// </summary>
        [XmlElement("canOrder")]
        public bool? CanOrder { get; set; }

        /// <summary>
        /// Null indicates unknown; true if this source supports filtering
        /// </summary>
        [XmlElement("canFilter")]
        public bool? CanFilter { get; set; }

        /// <summary>
        /// Null indicates no restriction; a list contains the content types allowed for this source
        /// </summary>
        [XmlArrayItem("type")]
        [XmlArray("types")]
        public MimeTypeList MimeTypes { get; set; }

        /// <summary>
        /// Null indicates that not all field names are known; a list shoes the field names this source
        /// is capable of reporting
        /// </summary>
        [XmlArray("fields")]
        [XmlArrayItem("field")]
        public FieldList Fields { get; set; }

        /// <summary>
        /// Indicates the ordering of items based on particular fields
        /// </summary>
        [XmlArray("orderings")]
        [XmlArrayItem("order")]
        public OrderSpecList Order { get; set; }

        /// <summary>
        /// Tells the client that they have all the records they asked for
        /// </summary>
        [XmlElement("isComplete")]
        public bool? IsComplete { get; set; }

        /// <summary>
        /// Indicates the maximum number of records that may be contained in a single result
        /// </summary>
        [XmlElement("recordMax")]
        public int? RecordMax { get; set; }

        /// <summary>
        /// Indicates the index of the first item contained in the collection
        /// </summary>
        [XmlElement("startIndex")]
        public int? StartIndex { get; set; }

        /// <summary>
        /// Indicates the number of items to be returned
        /// </summary>
        [XmlElement("recordCount")]
        public int? RecordCount { get; set; }

        /// <summary>
        /// Gets or sets the total number of records in the resource being virtualized
        /// </summary>
        [XmlElement("recordTotal")]
        public int? RecordTotal { get; set; }

        /// <summary>
        /// Writes only X-Virtualize, X-Fields, X-Record-Total and X-Record-Max; counts, start
        /// index, order and filters are not written here.
        /// </summary>
        public void WriteTo(NameValueCollection headers)
        {
            // Each enabled capability adds its word and a trailing space, e.g. paging plus
            // filtering gives "page filter ".
            string props = string.Empty;
            if(this.CanPage != null && this.CanPage.Value)
                props += "page ";
            if(this.CanOrder != null && this.CanOrder.Value)
                props += "order ";
            if(this.CanFilter != null && this.CanFilter.Value)
                props += "filter ";
            // X-Virtualize is always set, even when it is empty because no capability is true.
            headers["X-Virtualize"] = props;
            
            if(this.Fields != null)
            {
                // Each field is written as name;type="T" with its XML Schema type name, e.g.
                // id;type="xs:int", the form ReadFrom reads back.
                headers["X-Fields"] = String.Join(", ", this.Fields.ConvertAll<String>(f => String.Format("{0};type=\"{1}\"", f.Name, VirtualizationHeaders.ToXsType(f.Type))).ToArray());
            }
            
            if(this.RecordTotal != null)
                headers["X-Record-Total"] = Convert.ToString(this.RecordTotal.Value);
            if(this.RecordMax != null)
                headers["X-Record-Max"] = Convert.ToString(this.RecordMax.Value);
        }

        /// <summary>
        /// Only headers that are present overwrite properties; a malformed number makes
        /// Convert.ToInt32 throw and leaves the earlier properties already set.
        /// </summary>
        public void ReadFrom(NameValueCollection headers)
        {
            HeaderSerializer hs = new HeaderSerializer();
            string virtualize = headers[VirtualizationHeaders.Virtualize];
            if(virtualize != null)
            {
                // A plain case-insensitive substring test, so any value containing "page" turns
                // paging on; a present header with none of the words sets all three to false.
                this.CanPage = virtualize.ToLower().Contains("page");
                this.CanOrder = virtualize.ToLower().Contains("order");
                this.CanFilter = virtualize.ToLower().Contains("filter");
            }

            string recordTotal = headers[VirtualizationHeaders.RecordTotal];
            if(recordTotal != null)
                this.RecordTotal = Convert.ToInt32(recordTotal);
            string recordCount = headers[VirtualizationHeaders.RecordCount];
            if(recordCount != null)
                this.RecordCount = Convert.ToInt32(recordCount);
            string recordMax = headers[VirtualizationHeaders.RecordMax];
            if(recordMax != null)
                this.RecordMax = Convert.ToInt32(recordMax);
            string recordStartIndex = headers[VirtualizationHeaders.RecordStartIndex];
            if(recordStartIndex != null)
                this.StartIndex = Convert.ToInt32(recordStartIndex);

            string order = headers[VirtualizationHeaders.Order];
            // Order, fields and include filters go through HeaderSerializer, not through the
            // VirtualizationHeaders helpers.
            if(order != null)
                this.Order = hs.Deserialize<OrderSpecList>(order);
            string fields = headers[VirtualizationHeaders.Fields];
            if(fields != null)
                this.Fields = hs.Deserialize<FieldList>(fields);
            string include = headers[VirtualizationHeaders.FilterInclude];
            if(include != null)
                this.IncludeFilter = hs.Deserialize<FilterSpecList>(include);
        }


        /// <summary>
        /// Gets or sets the list of filters to apply, if the request is limiting the number of records returned
        /// </summary>
        [XmlArray("include")]
        [XmlArrayItem("filter")]
        public FilterSpecList IncludeFilter { get; set; }

        /// <summary>
        /// Pulls out supported headers into a VirtualizationInfo instance
        /// </summary>
        public static VirtualizationInfo Parse(NameValueCollection headers)
        {
            // Properties whose headers are missing stay null, meaning unknown.
            VirtualizationInfo vi = new VirtualizationInfo();
            vi.ReadFrom(headers);
            return vi;
        }

        [XmlRoot("virt_headers", Namespace="urn:quarizo-intelligent-response")]
        public class VirtualizationHeaderCollection
        {
            List<Header> headers;
            [XmlElement("virt_header")]
            public List<Header> Headers
            {
                get { return this.headers; }
                set { this.headers = value; }
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // Throws if Headers was never assigned, since the list starts null.
                foreach(Header h in this.headers)
                {
                    // Values are written between quotes as they stand, without escaping.
                    sb.AppendFormat("{0}=\"{1}\"", h.Name, h.Value);
                    sb.Append("\n");
                }
                return sb.ToString();
            }

            public class Header
            {
                string name;
                string val;
                [XmlAttribute("name")]
                public string Name
                {
                    get { return this.name; }
                    set { this.name = value; }
                }
                [XmlText]
                public string Value
                {
                    get { return this.val; }
                    set { this.val = value; }
                }
            }
        }
    }
}
