/*
 * Defines search-term metadata and its XML shape. SearchTermAttribute lets a property supply a
 * keyword and type, which PropertyField copies into a SearchTerm. A SearchTerm serializes as a
 * term element with type, category and keyword attributes and an optional values list whose
 * entries carry a title attribute and text content. ValuedSearchTerm pairs a term with one chosen
 * value for display. SearchTermContainer serializes a list of terms as repeated term elements
 * under a searchterms root and looks them up by keyword.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;

namespace Quarizo
{
    public class SearchTermAttribute : Attribute
    {
        private string keyword;
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; }
        }

        private Type type;
        public Type Type
        {
            get { return type; }
            set { type = value; }
        }
    }

    public class ValuedSearchTerm
    {
        SearchTerm term;
        public SearchTerm Term
        {
          get { return term; }
          set { term = value; }
        }

        SearchTerm.Value searchTermValue;
        public SearchTerm.Value Value
        {
            get { return searchTermValue; }
            set { searchTermValue = value; }
        }

        /// <summary>
        /// Renders "keyword:text". Example: keyword "TimelineItem/uid" with value "42" gives
        /// "TimelineItem/uid:42", a missing value gives "TimelineItem/uid:", and a missing term or
        /// keyword gives an empty string.
        /// </summary>
        public override string ToString()
        {
            if (null == Term || null == Term.Keyword) return string.Empty;
            else if (null == Value || null == Value.Text) return string.Format("{0}:", Term.Keyword);
            else return string.Format("{0}:{1}", Term.Keyword, Value.Text);
        }
    }
    
    [XmlRoot("term")]
    public class SearchTerm
    {
        private string xsType;
        [XmlAttribute("type")]
        public string XsType
        {
            get { return xsType; }
            set { xsType = value; }
        }
        
        private string category;
        [XmlAttribute("category")]
        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        private string keyword;
        [XmlAttribute("keyword")]
        public string Keyword
        {
            get { return keyword; }
            set { keyword = value; }
        }

        private ValueList values;
        [XmlArray("values")]
        [XmlArrayItem("value")]
        public ValueList Values
        {
            get { return values; }
            set { values = value; }
        }

        public class Value
        {
            private string title;
            [XmlAttribute("title")]
            public string Title
            {
                get { return title; }
                set { title = value; }
            }

            private string text;
            [XmlText]
            public string Text
            {
                get { return text; }
                set { text = value; }
            }
        }

        public class ValueList : List<Value>
        {
          /// <summary>
          /// The text comes first and the title second, the reverse of the element's
          /// attribute-then-text layout.
          /// </summary>
          public void Add(string text, string title)
          {
            Value v = new Value();
            v.Text = text;
            v.Title = title;
            Add(v);
          }
        }

        public override bool Equals(object obj)
        {
          SearchTerm other = obj as SearchTerm;
          if(null==other) return false;
          // Category and Values are ignored, so terms that differ only in those compare equal;
          // hashing on keyword alone stays consistent with this.
          return this.keyword==other.keyword && this.xsType==other.xsType;
        }
        public override int GetHashCode()
        {
          if (null == keyword) return 0;
          return keyword.GetHashCode();
        }

        public override string ToString()
        {
          return string.Format("{0}({1})", keyword, xsType);
        }
    }

    [XmlRoot("searchterms")]
    public class SearchTermContainer
    {
        private SearchTermList terms;
        /// <summary>
        /// XmlElement on a list makes each SearchTerm a direct term child of searchterms, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("term")]
        public SearchTermList Terms
        {
            get { return terms; }
            set { terms = value; }
        }

        public class SearchTermList:List<SearchTerm>
        {
          public SearchTerm this[string keyword]
          {
            get
            {
              // Exact, case-sensitive keyword match; returns the first match, or null when no term
              // has that keyword.
              return Find(delegate(SearchTerm st) { return st.Keyword == keyword; });
            }
          }
        }
    }
}
