using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarizo.Model
{
    /// <summary>
    /// Build URI query strings
    /// </summary>

    public class MirUriQueryBuilder : IVirtualizable
    {
        /// <summary>
        /// The "o" round-trip format writes full precision. For example,
        /// 2020-01-02T03:04:05.1230000Z.
        /// </summary>
        static public string DateTimeFormat = "o";

        Operation detectedCapabilities;
        FieldList fields;
        FilterSpecList includeFilter;
        OrderSpecList order;
        PagingSpec paging;
        int? responseStartIndex;
        int? responseRecordCount;
        public static readonly string LikeWildcard = "*";


        /// <summary>
        /// When this is set, DateTime values have trailing zeros trimmed from the round-trip form.
        /// For example, "...05.1230000Z" becomes "...05.123Z".
        /// </summary>
        public bool ReduceTimeStampValuePrecision = false;

        /// <summary>
        /// Create a new URI. Url constructed on ToString
        /// </summary>

        public MirUriQueryBuilder() { }
        /// <summary>
        /// Convenience constructor
        /// </summary>
        /// <param name="paging">PagingSpec to use for constructing URL queried to MIR</param>
        public MirUriQueryBuilder(PagingSpec paging)
        {
            this.paging = paging;
        }

        string title = null;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }


        /// <summary>
        /// Expected capabilities of request
        /// </summary>
        public Operation DetectedCapabilities
        {
            get { return detectedCapabilities; }
            set { detectedCapabilities = value; }
        }

        /// <summary>
        /// Fields to return in query
        /// </summary>

        public FieldList Fields
        {
            get { return fields; }
            set { fields = value; }
        }


        /// <summary>
        /// Include filter to attach to this query
        /// </summary>

        public FilterSpecList IncludeFilter
        {
            get { return includeFilter; }
            set { includeFilter = value; }
        }

        /// <summary>
        /// Get or set the order spec stored with this search info
        /// </summary>
        public OrderSpecList Order
        {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// Paging request for this request
        /// </summary>

        public PagingSpec Paging
        {
            get { return paging; }
            set { paging = value; }
        }

        /// <summary>
        /// Returned starting index for last virtualization result
        /// </summary>

        public int? ResponseStartIndex
        {
            get { return responseStartIndex; }
            set { responseStartIndex = value; }
        }

        /// <summary>
        /// Returned record count for last virtualized result
        /// </summary>

        public int? ResponseRecordCount
        {
            get { return responseRecordCount; }
            set {
                responseRecordCount = value;
                OnResponseRecordCountChanged();
            }
        }

        public event EventHandler ResponseRecordCountChanged;
        protected virtual void OnResponseRecordCountChanged()
        {
            if (ResponseRecordCountChanged != null)
                ResponseRecordCountChanged(this, EventArgs.Empty);
        }

        int? totalRecords;

        public int? TotalRecords
        {
            get { return totalRecords; }
            set {
                totalRecords = value;
                OnTotalRecordsChanged();
            }
        }

        public event EventHandler TotalRecordsChanged;
        protected virtual void OnTotalRecordsChanged()
        {
            if (TotalRecordsChanged != null)
                TotalRecordsChanged(this, EventArgs.Empty);
        }

        bool? transmissionComplete;

        public bool? TransmissionComplete
        {
            get { return transmissionComplete; }
            set
            {
                transmissionComplete = value;
                OnTransmissionCompleteChanged();
            }
        }

        public event EventHandler TransmissionCompleteChanged;
        protected virtual void OnTransmissionCompleteChanged()
        {
            if (TransmissionCompleteChanged != null)
                TransmissionCompleteChanged(this, EventArgs.Empty);
        }

        VirtualizationProgres progress;

        public VirtualizationProgres Progress
        {
            get { return progress; }
            set {
                progress = value;
                OnProgressChanged();
            }
        }

        public event EventHandler ProgressChanged;
        protected virtual void OnProgressChanged()
        {
            if (ProgressChanged != null)
                ProgressChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Create an MIR URI query from the information stored in the 
        /// specified virtualization instance
        /// </summary>
        /// <param name="vi">Virtualization instance containing query parameters</param>
        /// <returns>Populated MirUriQueryBuilder instance</returns>

        static public MirUriQueryBuilder Parse(VirtualizationInfo vi)
        {
            MirUriQueryBuilder mirUsp = new MirUriQueryBuilder();

            // A null virtualization info gives a builder with no paging, order or filter, which
            // builds an empty query.
            if (vi == null) return mirUsp;

            PagingSpec paging = new PagingSpec();

            if (vi.StartIndex.HasValue) paging.StartRecordIndex = vi.StartIndex.Value;
            if (vi.RecordMax.HasValue) paging.MaxRecordsToReturn = vi.RecordMax.Value;

            mirUsp.Paging = paging;

            mirUsp.Order = vi.Order;
            mirUsp.IncludeFilter = vi.IncludeFilter;

            // The title is taken from the virtualization info's text form.
            mirUsp.Title = vi.ToString();

            return mirUsp;
        }

        /// <summary>
        /// Parse a MIR URI query
        /// </summary>
        /// <param name="query">Query to parse</param>
        /// <returns>MirUriQueryBuilder instance</returns>

        static public MirUriQueryBuilder Parse(string query)
        {
            MirUriQueryBuilder mirUsp = new MirUriQueryBuilder();

            // Empty segments such as those from "&&" are dropped. A segment with no '=' makes
            // Substring throw.
            string[] queryBits = query.TrimStart('?').Split(new string[] { "&" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string bit in queryBits)
            {
                string op = bit.Substring(0, bit.IndexOf("="));
                string val = Uri.UnescapeDataString(bit.Substring(bit.IndexOf("=") + 1));

                if (op == "offset")
                {
                    if (mirUsp.paging == null) mirUsp.Paging = new PagingSpec();
                    // A non-numeric offset or max throws FormatException, and a later repeat of
                    // the same key overwrites the earlier value.
                    mirUsp.paging.StartRecordIndex = int.Parse(val);
                }
                else if (op == "max")
                {
                    if (mirUsp.paging == null) mirUsp.Paging = new PagingSpec();
                    mirUsp.paging.MaxRecordsToReturn = int.Parse(val);
                }
                else if (op == "order")
                {
                    if (mirUsp.Order == null) mirUsp.Order = new OrderSpecList();

                    string field = val.Substring(0, val.IndexOf(","));
                    string ordering = val.Substring(val.IndexOf(",") + 1);

                    // Any ordering value other than "desc" is read as ascending, and an order
                    // value with no comma throws.
                    mirUsp.Order.Add(new OrderSpec(field, ordering == "desc"));
                }
                else if (op == "filter" || op == "!filter")
                {
                    if (mirUsp.IncludeFilter == null) mirUsp.IncludeFilter = new FilterSpecList();

                    FilterSpec filter = null;

                    StringEnumConverter<FilterOperator> fo = new StringEnumConverter<FilterOperator>();
                    bool inverted = op.StartsWith("!");
                    if (val.StartsWith("!,")) { inverted = true; val = val.Substring(2); }
                    string[] fields = val.Split(new string[] { ","}, StringSplitOptions.RemoveEmptyEntries);
                    if (fields.Length >= 2)
                    {
                        // Every field after the name and the operator is a value. For example,
                        // name,eq,"a","b" gives the values a and b, and name,isnull gives none.
                        string[] vfields = new string[fields.Length - 2];

                        for (int i = 2; i < fields.Length; i++)
                            vfields[i - 2] = fields[i].Trim('"');

                        // Inversion comes from the "!filter" key or from a leading "!," inside
                        // the value, as BuildQuery writes it.
                        filter = FilterSpec.Create(inverted, fo.StringToEnum(fields[1]), vfields);
                        filter.FieldName = fields[0];
                    }

                    // A filter without a name and an operator is not added to the list.
                    if (filter != null) mirUsp.IncludeFilter.Add(filter);
                }
                else if (op == "title")
                {
                    mirUsp.Title = Rfc822.Unquote(val);
                }
            }

            return mirUsp;
        }

        /// <summary>
        /// Construct a MIR URI query
        /// </summary>
        /// <returns>Query string</returns>

        public string BuildQuery()
        {
            List<string> queryStringBits = new List<string>();

            if (Paging != null)
            {
                queryStringBits.Add(string.Format("offset={0}", Paging.StartRecordIndex));
                queryStringBits.Add(string.Format("max={0}", Paging.MaxRecordsToReturn));
            }

            if (Order != null)
            {
                foreach (OrderSpec os in Order)
                {
                    string ordering = "asc";
                    if (os.Order == Ordering.Descending)
                        ordering = "desc";

                    queryStringBits.Add(string.Format("order={0},{1}", os.FieldName, ordering));
                }
            }

            if (IncludeFilter != null)
            {
                StringEnumConverter<FilterOperator> foConverter = new StringEnumConverter<FilterOperator>();

                foreach (FilterSpec fs in IncludeFilter)
                {
                    string op = foConverter.EnumToString(fs.Operator);

                    List<object> vals = new List<object>(fs.EnumValues());
                    List<string> escapedVals = vals.ConvertAll<string>(EscapeUriValue);

                    string filterValues = string.Join(",", escapedVals.ToArray());
                    // For example, an inverted filter writes filter=!,host,eq,"x".
                    queryStringBits.Add(string.Format("filter={0}{1},{2},{3}", fs.IsInverted ? "!," : string.Empty, fs.FieldName, op, filterValues));
                }
            }


            if (Title != null)
            {
                queryStringBits.Add(string.Format("title={0}", Rfc822.QuoteValue(Title).Replace("&", "%26").Replace("=", "%3d")));
            }

            string queryString = string.Join("&", queryStringBits.ToArray());

            // '+' is escaped, so it is not read back as a space; '&' and '=' in values were
            // escaped as they were written. Every other character is left as it is.
            string escaped = EscapeUriString(queryString);

            return escaped;
        }

        /// <summary>
        /// Encode quotes and slashes in a query value
        /// </summary>
        /// <param name="o">Object to escape</param>
        /// <returns>String to be used in query string</returns>
        public string EscapeUriValue(object o)
        {
            if (o is Nullable<bool>)
            {
                Nullable<bool> b = o as Nullable<bool>;

                    // A null bool? becomes null, which formats as an empty string and ends up as
                    // "".
                    if (b.HasValue) o = b.Value; else o = null;
            }

            // XmlSerializer-- obj.ToString() yields "True" (not "true")  and "o" yields "true" for booleans
            if (o is System.Boolean)
                o = Convert.ToString(o).ToLower();

            string formatString = "{0}";

            if (o is DateTime)
            {
                if (ReduceTimeStampValuePrecision)
                {
                    string result = string.Format("{0:o}", o);
                    // Only the seven fractional digits are trimmed, and the dot is dropped when
                    // none remain. The kind suffix is kept as it is.
                    int dot = result.IndexOf('.');
                    string fraction = result.Substring(dot, 8).TrimEnd('0').TrimEnd('.');
                    result = result.Substring(0, dot) + fraction + result.Substring(dot + 8);
                    o = result;
                }
                else
                {
                    formatString = "{0:" + DateTimeFormat + "}";
                }
            }

           
            // '&' and '=' are escaped so that they do not split the query.
            string escapedValue = Rfc822.QuoteValue(string.Format(formatString, o)).Replace("&", "%26").Replace("=", "%3d");
            
            // string quoting..
            return string.Format("\"{0}\"", escapedValue);
        }

        /// <summary>
        /// Escape output string for inserted into uri use
        /// </summary>
        /// <param name="text">Text to escape</param>
        /// <returns>Modified string</returns>

        static public string EscapeUriString(string text)
        {
            return text.Replace("+", "%2b");
        }

        /// <summary>
        /// Construct query
        /// </summary>
        /// <returns>Same as calling BuildQuery</returns>

        public override string ToString()
        {
            // Building the query in ToString means debug displays and string formatting always
            // show the current query.
            return BuildQuery();
        }
    }
}
