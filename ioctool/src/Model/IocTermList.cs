/*
 * Holds a serializable list of terms and merges other lists into it by matching Text. Merge walks
 * the incoming terms, finds the first existing term with the same Text or appends a new one
 * holding only that Text, then lets a merge delegate copy the rest. MergeTermsReplace lets the
 * incoming term win, while MergeTermsIfNullOrEmpty only fills blanks. MergeTerms applies the lists
 * in order, so with replace the last list wins, and without it the first non-empty value stays.
 */
namespace Quarizo.Model {
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.Collections;
    using System.Linq;

    [XmlRoot("ioctermlist", Namespace="http://schemas.quarizo.com/2010/ioc")]
    public class IocTermList {


        public delegate void MergeDelegate(IocTerm from, IocTerm to);

        public IocTermList() {
            // Stamps the creation time in UTC; on deserialization, a last-modified attribute in
            // the input overwrites it.
            this.LastModified = DateTime.UtcNow;
        }

        [XmlAttribute("last-modified")]
        public DateTime LastModified {
            get; set;
        }

        [XmlAttribute("description")]
        public string Description {
            get; set;
        }

        [XmlElement("iocterm", Namespace="http://schemas.quarizo.com/2010/ioc")]
        public List<IocTerm> Terms {
            get; set;
        }

        /// <summary>
        /// Copies every property but Text, nulls included, so a from term with no Title clears the
        /// target's Title.
        /// </summary>
        public static void MergeTermsReplace (IocTerm from, IocTerm to)
        {
            if (from == null)
                throw new ArgumentNullException ("from");
            if (to == null)
                throw new ArgumentNullException ("to");
            // Uses ordinal, case-sensitive equality, so the texts "a" and "A" are refused.
            if (from.Text != to.Text)
                throw new ArgumentException ("Cannot merge terms with different Text properties");

            to.Title = from.Title;
            to.DisplayType = from.DisplayType;
            to.XsType = from.XsType;
            to.TermSource = from.TermSource;
            to.Elements = from.Elements;
        }

        /// <summary>
        /// Example: an empty to.Title with from.Title "X" becomes "X", while a to.Title of "Y"
        /// stays "Y"; Elements is never copied here.
        /// </summary>
        public static void MergeTermsIfNullOrEmpty (IocTerm from, IocTerm to)
        {
            if (from == null)
                throw new ArgumentNullException ("from");
            if (to == null)
                throw new ArgumentNullException ("to");
            if (from.Text != to.Text)
                throw new ArgumentException ("Cannot merge terms with different Text properties");

            if (string.IsNullOrEmpty (to.Title))
                to.Title = from.Title;
            if (string.IsNullOrEmpty (to.DisplayType))
                to.DisplayType = from.DisplayType;
            if (string.IsNullOrEmpty (to.XsType))
                to.XsType = from.XsType;
            if (string.IsNullOrEmpty (to.TermSource))
                to.TermSource = from.TermSource;
        }

        public static void MergeTerms (IocTermList merged, bool replace, IEnumerable<IocTermList> lists)
        {
            if (merged == null)
                throw new ArgumentNullException ("merged");

            if (merged.Terms == null)
                merged.Terms = new List<IocTerm> ();

            foreach (IocTermList list in lists)
            {
                merged.Merge (list, replace);
            }
        }

        /// <summary>
        /// Linear scan for an exact Text match; returns false when Terms is null, and passing null
        /// matches a stored term whose Text is null.
        /// </summary>
        public bool IsTermRecognized (string text)
        {
            if (this.Terms == null
                || this.Terms.Find (mt => mt.Text == text) == null)
            {
                return false;
            }
            return true;
        }

        public void Merge (IocTermList list, bool replace)
        {
            if (replace) {
                Merge (list, MergeTermsReplace);
            } else {
                Merge (list, MergeTermsIfNullOrEmpty);
            }
        }

        public void Merge (IocTermList list, MergeDelegate merge)
        {
            if (Terms == null){
                Terms = new List<IocTerm> ();
            }

            // list and its Terms must be non-null; if Terms already holds duplicates only the
            // first is updated, and a later incoming term with equal Text merges into one added
            // earlier in this loop.
            foreach (IocTerm term in list.Terms)
            {
                if (term.Text == null)
                    continue;
                // try to find a matching term
                IocTerm to = Terms.Find (mt => mt.Text == term.Text);

                // if there's none to merge with, create it
                if (to == null)
                {
                    // Starts with only Text so the delegate fills everything else; under
                    // MergeTermsIfNullOrEmpty every blank field takes the incoming value.
                    to = new IocTerm () { Text=term.Text };
                    Terms.Add (to);
                }
                merge (term, to);
            }
        }
    }
}
