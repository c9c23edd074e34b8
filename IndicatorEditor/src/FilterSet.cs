/*
 * Turns indicator-of-compromise definitions into XPath 2.0 filter expressions, grouped by the
 * document name taken from each item's search term. The constructor hands each indicator to
 * Consume, which reads only its first definition. Each top-level item becomes one filter. Each
 * nested indicator is collapsed recursively into a single parenthesised expression joined by its
 * operator. Every expression is then stored under its document key in a DocumentFilters entry, and
 * text already held for that document is not stored again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quarizo;
using Quarizo.Model;

namespace IndicatorEditor
{
    /// <summary>
    /// Maps a document name to its DocumentFilters, which holds filter strings keyed by their
    /// string hash code.
    /// </summary>
    public class FilterSet : Dictionary<String, DocumentFilters>
    {
        public FilterSet(List<IndicatorOfCompromise> iocs)
        {
            foreach (IndicatorOfCompromise set in iocs)
                Consume(set);
        }

        /// <summary>
        /// Indicators whose Definition is null or empty are skipped, and only Definition[0] is
        /// used. Top-level items each give a separate filter, while every nested indicator gives
        /// one combined filter.
        /// </summary>
        internal void Consume(IndicatorOfCompromise ioc)
        {
            if (!(ioc.Definition != null && (ioc.Definition.Count > 0)))
                return;

            IocIndicator ind = ioc.Definition[0];
            foreach (IocIndicator.IndicatorItem item in ind.IndicatorItems)
                consume_indicator_toplevel_item(item);
            foreach (IocIndicator inline in ind.IocIndicators)
                consume_indicator_branch(inline);
        }

        private void consume_indicator_toplevel_item(IocIndicator.IndicatorItem item)
        {
            // Only items whose context type is "mir" produce filters, here and inside branches.
            if (item.Context.Type != "mir")
                return;
            string doc;
            string filter = generateFilterTextFromItem(item, out doc);
            injest_filter_text(doc, filter);
        }

        private void consume_indicator_branch(IocIndicator ind)
        {
            string doc;
            string filter = inner_consume_indicator_branch(ind, out doc);
            injest_filter_text(doc, filter);
        }

        private void injest_filter_text(string doc, string filter)
        {
            // An empty key comes from a branch that had no "mir" items and no sub-branches, so
            // matched_doc was never assigned; such branches are dropped.
            if (doc == "")
                return;

            // The DocumentFilters for a document is created on first use and records the document
            // name.
            if (!ContainsKey(doc))
            {
                DocumentFilters filters = new DocumentFilters();
                filters.Document = doc;
                Add(doc, filters);
            }
            // Keying by the text's hash code means identical filter text from several indicators
            // is stored once per document.
            if (!this[doc].ContainsKey(filter.GetHashCode()))
                this[doc].Add(filter.GetHashCode(), filter);
        }

        /// <summary>
        /// Recursively builds one expression for a branch. Its own "mir" items and the results of
        /// its sub-branches all feed the same list before they are joined.
        /// </summary>
        private string inner_consume_indicator_branch(IocIndicator ind, out string doc)
        {
            List<string> filters = new List<string>();
            string matched_doc = "";

            // items
            foreach (IocIndicator.IndicatorItem item in ind.IndicatorItems)
            {
                if (item.Context.Type != "mir")
                    continue;
                string itf = generateFilterTextFromItem(item, out matched_doc);
                filters.Add(itf);
            }

            // indicators
            foreach (IocIndicator branch in ind.IocIndicators)
                filters.Add(inner_consume_indicator_branch(branch, out matched_doc));


            // The key reported is the one set by the last item or sub-branch processed, since each
            // one overwrites matched_doc.
            doc = matched_doc;
            StringBuilder filter = new StringBuilder();
            filter.Append("(");
            // For example, filters A and B under an OR operator give "(A or B)". A single filter
            // gives "(A)", and none gives "()".
            for (int j = 0; j < filters.Count; j++)
            {
                filter.Append(filters[j]);
                if (j != filters.Count - 1)
                    filter.AppendFormat(" {0} ", ind.Operator.ToString().ToLower());
            }
            filter.Append(")");

            return filter.ToString();
        }

        private string generateFilterTextFromItem(IocIndicator.IndicatorItem item, out string key)
        {
            string format;
            // A search term like "FileItem/FullPath" gives key "FileItem" and path "FullPath".
            // Without a '/', IndexOf returns -1, so both the key and the path are the whole term.
            key = item.Context.SearchTerm.Split('/')[0];
            string path = item.Context.SearchTerm.Substring(item.Context.SearchTerm.IndexOf('/') + 1);
            string filter;
            if (item.Content.Type == "date")
            {
                if (item.Content.Content.ToUpper().Contains(" TO "))
                {
                    // Once every 'T' is removed, the " TO " separator becomes " O ". Splitting on
                    // 'O' then yields the start and end values as digit-only strings, which are
                    // trimmed below.
                    string[] range = item.Content.Content.ToUpper().Replace("[", "").Replace("]", "").Replace("-", "").Replace(":", "").Replace("T", "").Replace("Z","").Split('O');
                    switch (item.Condition)
                    {
                        case "contains":
                        case "is":
                            // translate strips the same characters from the node text, so the
                            // range test is a string comparison between digit sequences.
                            format = "({0} [(translate((.), '-T:Z', '') >= '{1}') and (translate((.), '-T:Z', '') <= '{2}')])";
                            break;
                        case "containsnot":
                        case "isnot":
                            format = "({0} [(translate((.), '-T:Z', '') < '{1}') or (translate((.), '-T:Z', '') > '{2}')])";
                            break;
                        default:
                            // An unsupported condition throws, and the exception escapes Consume
                            // and the FilterSet constructor.
                            throw new NotImplementedException();
                    }
                    filter = string.Format(format, path, range[0].Trim(), range[1].Trim());
                }
                else
                {
                    switch (item.Condition)
                    {
                        case "contains":
                            format = "({0} [contains(lower-case(.), '{1}')])";
                            break;
                        case "containsnot":
                            format = "(not ({0} [contains(lower-case(.), '{1}')]))";
                            break;
                        case "is":
                            format = "({0} [(lower-case(.) = '{1}')])";
                            break;
                        case "isnot":
                            format = "(not ({0} [(lower-case(.) = '{1}')]))";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    // The value is lowercased to compare against lower-case(.). Single quotes are
                    // doubled, which is how XPath 2.0 escapes a quote inside a single-quoted
                    // literal.
                    filter = string.Format(format, path, item.Content.Content.ToLower().Replace("'", "''"));
                }
            }
            else if (item.Content.Type == "int")
            {
                string srch = item.Content.Content;
                // For example, "[1,000 TO 2,000]" becomes "1000 TO 2000". The range branch then
                // splits it and emits "((path >= 1000) and (path <= 2000))".
                srch = srch.Replace(",", "");
                srch = srch.Replace("[", "");
                srch = srch.Replace("]", "");
                if (srch.ToUpper().Contains(" TO "))
                {
                    // Splitting on the whole " TO " token keeps the two bounds as written, without
                    // the character stripping used for dates.
                    string[] range = srch.ToUpper().Split(new string[] { " TO " }, StringSplitOptions.RemoveEmptyEntries);
                    switch (item.Condition)
                    {
                        case "contains":
                        case "is":
                            // The path appears twice in the format, so {0} is filled in both
                            // comparisons.
                            format = "(({0} >= {1}) and ({0} <= {2}))";
                            break;
                        case "containsnot":
                        case "isnot":
                            format = "(({0} < {1}) or ({0} > {2}))";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    filter = string.Format(format, path, range[0], range[1]);
                }
                else
                {
                    switch (item.Condition)
                    {
                        case "contains":
                        case "is":
                            format = "({0}={1})";
                            break;
                        case "containsnot":
                        case "isnot":
                            format = "(not ({0}={1}))";
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    filter = string.Format(format, path, item.Content.Content.ToLower());
                }
            }
            else 
            {
                // Any content type other than date or int is treated as text. Only this branch
                // supports the regular-expression conditions.
                switch (item.Condition)
                {
                    case "contains":
                        format = "({0} [contains(lower-case(.), '{1}')])";
                        filter = string.Format(format, path, item.Content.Content.ToLower().Replace("'", "''"));
                        break;
                    case "containsnot":
                        format = "(not ({0} [contains(lower-case(.), '{1}')]))";
                        filter = string.Format(format, path, item.Content.Content.ToLower().Replace("'", "''"));
                        break;
                    case "is":
                        format = "({0} [(lower-case(.) = '{1}')])";
                        filter = string.Format(format, path, item.Content.Content.ToLower().Replace("'", "''"));
                        break;
                    case "isnot":
                        format = "(not ({0} [(lower-case(.) = '{1}')]))";
                        filter = string.Format(format, path, item.Content.Content.ToLower().Replace("'", "''"));
                        break;
                    case "matches":
                        // The 'is' flags make the match case-insensitive and let '.' match
                        // newlines. The pattern therefore keeps its original case, with only
                        // quotes doubled.
                        format = "({0} [matches(., '{1}', 'is')])";
                        filter = string.Format(format, path, item.Content.Content.ToString().Replace("'", "''"));
                        break;
                    case "matchesnot":
                        format = "(not ({0} [matches(., '{1}', 'is')]))";
                        filter = string.Format(format, path, item.Content.Content.ToString().Replace("'", "''"));
                        break;

                    default:
                        throw new NotImplementedException();
                }
            }

            // The result is one parenthesised expression, so callers can join it with others
            // without adding grouping.
            return filter;
        }
    }
}
