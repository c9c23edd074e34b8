/*
 * Turns indicators of compromise into XPath-style filter strings grouped by document name.
 * GenerateFrom passes each indicator to Consume, which reads only the root of the first
 * definition. Each top-level item there becomes its own filter, and each nested indicator becomes
 * one parenthesised expression that joins its items and sub-branches with that indicator's
 * operator. The document name is the part of an item's context search term before the first '/',
 * and the rest is the node path. Failures are recorded in ErrorCollector per indicator and are
 * rethrown only when ThrowOnError is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// Keyed by document name; each value holds that document's distinct filter strings.
    /// </summary>
    public class FilterSet : Dictionary<string, DocumentFilters>
    {
        public IErrorCollector ErrorCollector { get; set; }

        public FilterSet()
        {
            ErrorCollector = new ErrorCollector();
            // Only items whose context type is in this list are accepted; any other type throws
            // during consumption.
            SupportedContextTypes = new[] { "mir" };
        }

        public FilterSet(IEnumerable<IndicatorOfCompromise> iocs)
            : this()
        {
            GenerateFrom(iocs);
        }

        /// <summary>
        /// Concatenates "name:filters" for each document, with no separator between documents.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var docName in this.Keys)
            {
                var docFilters = this[docName].ToString();
                sb.AppendFormat("{0}:{1}", docName, docFilters);
            }
            return sb.ToString();
        }

        public bool ThrowOnError { get; set; }

        public IEnumerable<string> SupportedContextTypes {get;set;}

        public void GenerateFrom(IEnumerable<IndicatorOfCompromise> iocs)
        {
            // Errors from an earlier run are cleared, so ErrorCollector reflects only this call.
            ErrorCollector.ResetErrors();
            foreach (var ioc in iocs)
            {
                try
                {
                    Consume(ioc);
                }
                catch (Exception ex)
                {
                    // The message names the indicator by id and short description. With
                    // ThrowOnError unset, the remaining indicators are still processed.
                    ErrorCollector.AddError(string.Format("{0} [{1}]", ioc.Id, ioc.ShortDescription), ex);
                    if (ThrowOnError)
                        throw;
                }
            }
        }

        internal void Consume(IndicatorOfCompromise ioc)
        {
            // An indicator with no definition yields no filters.
            if (ioc.Definition == null || ioc.Definition.Count == 0) return;
            var rootInd = ioc.Definition[0];

            // consume toplevel IndicatorItems
            foreach (var item in rootInd.IndicatorItems)
            {
                consume_indicator_toplevel_item(item);
            }

            // consume nested indicators
            foreach (var ind in rootInd.IocIndicators)
            {
                consume_indicator_branch(ind);
            }

        }

        protected virtual void CheckSupportedContextType(IocIndicator.IndicatorItem item)
        {
            if (!SupportedContextTypes.Contains(item.Context.Type))
            {
                throw new ApplicationException(string.Format(
                    "{0} uses unsupported context type \"{1}\". Supported context types are: {2}",
                    DescribeIndicatorItem(item),
                    item.Context.Type,
                    string.Join(",", SupportedContextTypes.ToArray())));
            }
        }

        /// <summary>
        /// Each top-level item is checked and turned into its own filter under its own document
        /// key.
        /// </summary>
        void consume_indicator_toplevel_item(IocIndicator.IndicatorItem item)
        {
            CheckSupportedContextType(item);
            string key;
            var filterText = generateFilterTextFromItem(item, out key);
            if (filterText == null) return;
            injest_filter_text(key, filterText);
        }

        /// <summary>
        /// A whole branch becomes one filter, filed under the document key of the last item or
        /// sub-branch it consumed.
        /// </summary>
        void consume_indicator_branch(IocIndicator ind)
        {
            string key;
            var branchText = inner_consume_indicator_branch(ind, out key);
            injest_filter_text(key, branchText);
        }

        void injest_filter_text(string doc, string filter)
        {
            // An empty key comes from a branch with no items and no sub-branches, or from a search
            // term that starts with '/'. Such filters are dropped.
            if (doc == "") return;
            if (!ContainsKey(doc))
            {
                var df = new DocumentFilters();
                df.Document = doc;
                Add(doc, df);
            }
            // Entries are keyed by the filter's hash code, so the same text under one document is
            // stored only once.
            if (!this[doc].ContainsKey(filter.GetHashCode()))
            {
                this[doc].Add(filter.GetHashCode(), filter);
            }
        }

        /// <summary>
        /// Builds "(a op b op c)" from the branch's items and then its sub-branches, recursing into
        /// each sub-branch. For items f1 and f2 and a sub-branch "(f3 and f4)" under an OR
        /// operator, the result is "(f1 or f2 or (f3 and f4))". An empty branch gives "()".
        /// </summary>
        string inner_consume_indicator_branch(IocIndicator ind, out string doc)
        {
            var textList = new List<string>();
            var key = "";
            var nestText = "";

            // consume toplevel indicator items
            foreach (var item in ind.IndicatorItems)
            {
                CheckSupportedContextType(item);
                nestText = generateFilterTextFromItem(item, out key);
                textList.Add(nestText);
            }

            // consume nested indicators
            foreach (var nestInd in ind.IocIndicators)
            {
                textList.Add(inner_consume_indicator_branch(nestInd, out key));
            }

            // doc ends up as the key of whichever item or sub-branch was processed last; earlier
            // keys are overwritten.
            doc = key;

            // assemble braces and operator
            var sb = new StringBuilder();
            sb.Append("(");
            for (int i = 0; i < textList.Count; i++)
            {
                sb.Append(textList[i]);
                if (i != textList.Count-1)
                    sb.AppendFormat(" {0} ", ind.Operator.ToString().ToLower());
            }
            sb.Append(")");
            return sb.ToString();
        }

        public virtual string DescribeIndicatorItem(IocIndicator.IndicatorItem item)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("{0}: {1}", item.UniqueIdentity, item.Context.SearchTerm);
            return sb.ToString();
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a single-quoted XPath literal, turning
        /// "O'Neil" into "O''Neil". Null passes through unchanged.
        /// </summary>
        public static string EscapeXpathString(string val)
        {
            if (val == null)
                return null;
            return val.Replace("'", "''");
        }

        /// <summary>
        /// Lazily escapes string arguments and passes every other argument unchanged.
        /// </summary>
        public IEnumerable<object> EscapeArgs(IEnumerable<object> args)
        {
            foreach (var a in args)
            {
                if (a is string)
                {
                    yield return EscapeXpathString((string)a);
                }
                else
                {
                    yield return a;
                }
            }
        }

        /// <summary>
        /// Every string argument is escaped before formatting, including the node path passed as
        /// {0}.
        /// </summary>
        public virtual string FormatEscaped(string format, params object[] args)
        {
            var escaped = new List<object>(EscapeArgs(args));
            return string.Format(format, escaped.ToArray());
        }

        public string DescribeItem(IocIndicator.IndicatorItem item)
        {
            // Tolerates a missing Context by printing an empty search term.
            return string.Format("Item id=\"{0}\" (Content=\"{1}\" Condition=\"{2}\" Content=\"{3}\")", new object[] {
                item.UniqueIdentity,
                item.Context == null ? string.Empty : item.Context.SearchTerm,
                item.Condition,
                item.Content
                });
        }

        /// <summary>
        /// Builds one filter for an item from its content type and condition. "date" and "int"
        /// content accept "X TO Y" ranges, and every other type is compared as lowercased text. An
        /// unknown condition throws ArgumentException naming the item.
        /// </summary>
        string generateFilterTextFromItem(
            IocIndicator.IndicatorItem item,
            out string key)
        {
            string text = null;
            string builtFilter = null;
            string filter = null;
            // A search term "FileItem/FullPath" gives key "FileItem" and path "FullPath". With no
            // '/', IndexOf returns -1, so the whole term serves as both key and path.
            key = item.Context.SearchTerm.Split('/')[0];
            builtFilter = item.Context.SearchTerm.Substring(item.Context.SearchTerm.IndexOf('/') + 1);
            string lc;


            // For date content, a null value is treated as empty text.
            if (item.Content.Type == "date")
            {
                lc = (item.Content.Content ?? string.Empty);
                if (lc.ToUpper().Contains(" TO "))
                {
                    text = item.Content.Content.ToUpper();
                    text = (text.Replace("[", ""));
                    text = (text.Replace("]", ""));
                    text = (text.Replace("-", ""));
                    text = (text.Replace(":", ""));
                    text = (text.Replace("T", ""));
                    text = (text.Replace("Z", ""));
                    // Removing T turns " TO " into " O ", so splitting on 'O' yields the two
                    // bounds. For example, "[2020-01-01T00:00:00Z TO 2020-01-02T00:00:00Z]" gives
                    // "20200101000000 " and " 20200102000000", trimmed below.
                    var txtWords = text.Split('O');
                    switch (item.Condition)
                    {
                        case "contains":
                        case "is":
                            // Both the node text and the bounds have '-', 'T', ':' and 'Z'
                            // removed, so the comparison is between digit strings compared as
                            // text.
                            filter = "({0} [(translate((.), '-T:Z', '') >= '{1}') and (translate((.), '-T:Z', '') <= '{2}')])"; break;
                        case "containsnot":
                        case "isnot":
                            filter = "({0} [(translate((.), '-T:Z', '') < '{1}') or (translate((.), '-T:Z', '') > '{2}')])"; break;
                        default: throw new ArgumentException(string.Format("{0}: Unrecognized Condition", DescribeItem(item)));
                    }
                    builtFilter = FormatEscaped(filter, builtFilter, txtWords[0].Trim(), txtWords[1].Trim());
                }
                else
                {
                    switch (item.Condition)
                    {
                        case "contains": filter = "({0} [contains(lower-case(.), '{1}')])"; break;
                        case "containsnot": filter = "(not ({0} [contains(lower-case(.), '{1}')]))"; break;
                        case "is": filter = "({0} [(lower-case(.) = '{1}')])"; break;
                        case "isnot": filter = "(not ({0} [(lower-case(.) = '{1}')]))"; break;
                        default: throw new ArgumentException(string.Format("{0}: Unrecognized Condition", DescribeItem(item)));
                    }
                    // Without a range, dates are matched like plain text, lowercased.
                    builtFilter = FormatEscaped(filter, builtFilter, lc.ToLower());
                }
            }
            else if (item.Content.Type == "int")
            {
                text = item.Content.Content;
                // Commas and brackets are removed first, so "[1,000 TO 2,000]" yields the bounds
                // "1000" and "2000".
                text = (text.Replace(",", ""));
                text = (text.Replace("[", ""));
                text = (text.Replace("]", ""));
                if (text.ToUpper().Contains(" TO "))
                {
                    string[] txtWords = text.ToUpper().Split(new string[] { " TO " }, StringSplitOptions.RemoveEmptyEntries);
                    switch (item.Condition)
                    {
                        case "contains":
                        case "is":
                            // Range bounds are inserted unquoted so they compare as numbers, and
                            // the node path appears in both comparisons.
                            filter = "(({0} >= {1}) and ({0} <= {2}))"; break;
                        case "containsnot":
                        case "isnot":
                            filter = "(({0} < {1}) or ({0} > {2}))"; break;
                        default: throw new ArgumentException(string.Format("{0}: Unrecognized Condition", DescribeItem(item)));
                    }
                    builtFilter = FormatEscaped(filter, builtFilter, txtWords[0], txtWords[1]);
                }
                else
                {
                    switch (item.Condition)
                    {
                        case "contains":
                        case "is":
                            filter = "({0}={1})"; break;
                        case "containsnot":
                        case "isnot":
                            filter = "(not ({0}={1}))"; break;
                        default: throw new ArgumentException(string.Format("{0}: Unrecognized Condition", DescribeItem(item)));
                    }
                    // A single value is also inserted unquoted and compared with '='.
                    builtFilter = FormatEscaped(filter, builtFilter, item.Content.Content.ToLower());
                }
            }
            else
            {
                switch (item.Condition)
                {
                    case "contains": filter = "({0} [contains(lower-case(.), '{1}')])"; break;
                    case "containsnot": filter = "(not ({0} [contains(lower-case(.), '{1}')]))"; break;
                    case "is": filter = "({0} [(lower-case(.) = '{1}')])"; break;
                    case "isnot": filter = "(not ({0} [(lower-case(.) = '{1}')]))"; break;
                    default: throw new ArgumentException(string.Format("{0}: Unrecognized Condition", DescribeItem(item)));
                }
                // Matching ignores case because both the node text, through lower-case(), and the
                // content value are lowercased.
                builtFilter = FormatEscaped(filter, builtFilter, item.Content.Content.ToLower());
            }

            return builtFilter;
        }

    }
}
