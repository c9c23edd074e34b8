/*
 * Describes a search hit summary read from an Atom link. It holds the link's address, any
 * with_hits value in its query string, and a hit count with first and last row numbers taken from
 * namespaced link attributes. FromLink builds the object, and ToNumber turns each attribute into a
 * nullable integer.
 */
using System;

namespace Quarizo.Model
{
    public class SearchHitInfo : IAddressable
    {
        public SearchHitInfo()
        {
        }

        private string query;
        public string Query
        {
            get { return this.query; }
            set { this.query = value; }
        }

        private string searchHref;
        public string SearchHref
        {
            get { return this.searchHref; }
            set { this.searchHref = value; }
        }

        private string contentType;
        public string ContentType
        {
            get { return this.contentType; }
            set { this.contentType = value; }
        }

        private int? hitCount;
        public int? HitCount
        {
            get { return this.hitCount; }
            set { this.hitCount = value; }
        }

        private int? firstHit;
        public int? FirstHit
        {
            get { return this.firstHit; }
            set { this.firstHit = value; }
        }

        private int? lastHit;
        public int? LastHit
        {
            get { return this.lastHit; }
            set { this.lastHit = value; }
        }

        private string withHitsString;
        public string WithHitsString
        {
            get { return this.withHitsString; }
            set { this.withHitsString = value; }
        }

        private string address;
        public string Address
        {
            get { return this.address; }
            set { this.address = value; }
        }

        /// <summary>
        /// Null text and text that int.TryParse rejects both give null. So "12" becomes 12, while
        /// "abc" or "" becomes null.
        /// </summary>
        private static int? ToNumber(string text)
        {
            if (text == null) return null;
            int i = -1;
            if (int.TryParse(text, out i))
            {
                return i;
            }
            return null;
        }

        public static SearchHitInfo FromLink(Quarizo.Web.Atom.Link link)
        {
            if (string.IsNullOrEmpty(link.Href))
                return null;

            var info = new SearchHitInfo();
            info.Address = link.Href;

            if (link.Href.Contains("?with_hits="))
            {
                // Eleven is the length of "?with_hits=", so everything after its first occurrence
                // is kept: "s?with_hits=a,b" gives "a,b". A with_hits that follows '&' is not
                // matched.
                info.WithHitsString = link.Href.Substring(link.Href.IndexOf("?with_hits=")+11);
            }

            // get our search result attributes
            string count = link.GetAttributeValue("urn:quarizo-intelligent-response", "count");
            string firstRow = link.GetAttributeValue("urn:quarizo-intelligent-response", "first_row");
            string lastRow = link.GetAttributeValue("urn:quarizo-intelligent-response", "last_row");

            // When none of the three attributes is present, the result is null even though Address
            // was already set.
            if (count == null && firstRow == null && lastRow == null)
                return null;

            // Each value is parsed on its own, so one unparsable attribute becomes null without
            // affecting the others. Query, SearchHref and ContentType are not set here.
            info.HitCount = ToNumber(count);
            info.FirstHit = ToNumber(firstRow);
            info.LastHit = ToNumber(lastRow);


            return info;
        }
    }
}
