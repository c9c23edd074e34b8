/*
 * Builds an XPath that selects the root element named by Document when any of the stored predicate
 * strings holds.
 */
namespace Quarizo
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Quarizo.Model;

    public class DocumentFilters : Dictionary<int, string>
    {
        public string Document;

        public override string ToString()
        {
            StringBuilder xpath = new StringBuilder();

            xpath.AppendFormat("/{0}[(", Document);
            for (int i = 0; i < this.Values.Count; i++)
            {
                xpath.Append(this.Values.ToArray()[i]);
                if (i < this.Values.Count - 1)
                {
                    xpath.Append(" or ");
                }
            }
            xpath.AppendLine(")]");
            return xpath.ToString();
        }
    }
}
