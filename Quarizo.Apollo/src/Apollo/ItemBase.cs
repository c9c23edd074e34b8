/*
 * Base class for serializable result items. It gives each item an identity string, an optional
 * creation time, a row id and a list of detected anomalies, all mapped to XML attributes or
 * elements. Equality and hashing depend on the identity string alone. The nested HashSum types
 * serialize a hash value as element text with its algorithm in a method attribute. ToString builds
 * a one-line description from the item's noun and its properties in the grid context.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using log4net;


namespace Quarizo.Apollo
{
    public abstract class ItemBase : IItem, IRow
    {
        /// <summary>
        /// Schema prefix that derived item types pass to XsdDataFormat, as TIPItem does.
        /// </summary>
        public const string SchemaBase = "http://schemas.quarizo.com/2010/09/";

        /// <summary>
        /// Each new instance gets a fresh GUID string in hyphenated form without braces, so items
        /// differ until deserialization or a caller assigns ItemId.
        /// </summary>
        private string itemId = Guid.NewGuid().ToString();
        /// <summary>
        /// Stays DateTime.MinValue unless ItemGenerated is set.
        /// </summary>
        private DateTime itemCreated;
        private DateTime entityCreated = DateTime.UtcNow;
        private string rowId;
        private StringList list;

        public class StringList : List<string>
        {
            public StringList()
            {}

            public StringList(IEnumerable<string> collection)
                : base(collection)
            {}
        }

        public class HashSum
        {
            private string stringValue;
            private string hashMethod;
            
            /// <summary>
            /// XmlText makes the hash string the element's text and Method its method attribute.
            /// For example, an Md5HashSum holding ab12 serializes as text ab12 with method md5.
            /// </summary>
            [XmlText]
            public string StringValue
            {
                get { return this.stringValue; }
                set { this.stringValue = value; }
            }

            [XmlAttribute("method")]
            public string Method
            {
                get { return this.hashMethod; }
                set { this.hashMethod = value; }
            }

            public override string ToString()
            {
                return this.StringValue;
            }
        }

        [Display(SingularNoun = "MD5 Sum")]
        public class Md5HashSum : HashSum
        {
            public Md5HashSum()
            {
                this.Method = "md5";
            }
        }

        [Display(SingularNoun = "SHA256 Sum")]
        public class Sha256HashSum : HashSum
        {
            public Sha256HashSum()
            {
                this.Method = "sha256";
            }
        }

        [Display(SingularNoun="SHA1 Sum")]
        public class Sha1HashSum : HashSum
        {
            public Sha1HashSum()
            {
                this.Method = "sha1";
            }
        }

        [Display(SingularNoun = "Row Id", Hide = true)]
        [Display(Context = "grid", Hide = true)]
        [ReadOnly(true)]
        [XmlAttribute("rowid")]
        [SearchTerm(Keyword = "rowid")]
        public string RowId
        {
            get { return this.rowId; }
            set { this.rowId = value; }
        }

        /// <summary>
        /// XmlElement on a list writes one detectedAnomaly element per string directly inside the
        /// item, with no wrapper element. A null list writes none.
        /// </summary>
        [XmlElement("detectedAnomaly")]
        [Display("Detected Anomalies", Hide = true)]
        [Display(Context = "grid", Hide = true)]
        [Display(Context = "search", Hide = true)]
        [Display(Context = "sort", Hide = true)]
        [ReadOnly(true)]
        public StringList DetectedAnomalies
        {
            get { return this.list; }
            set { this.list = value; }
        }

        [Display(SingularNoun = "Item ID", Hide = true)]
        [Display(Context = "grid", Hide = true)]
        [XmlAttribute("uid"), Browsable(false)]
        [SearchTerm(Keyword="uid")]
        public virtual string ItemId
        {
            get
            {
                return this.itemId;
            }
            set
            {
                this.itemId = value;
            }
        }
        [Display(SingularNoun = "Item Generated", Hide = true)]
        [Display(Context = "grid", Hide = true)]
        [XmlAttribute("created"), ReadOnly(true)]
        [SearchTerm(Keyword="created")]
        public virtual DateTime ItemGenerated
        {
            get
            {
                return this.itemCreated;
            }
            set
            {
                this.itemCreated = value;
            }
        }

        public ItemBase()
        {
        }

        /// <summary>
        /// Hashes only itemId, matching Equals; a null id hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.itemId == null)
                return 0;
            return this.itemId.GetHashCode();
        }

        /// <summary>
        /// Two items are equal when their ids match, whatever their other properties or concrete
        /// types. Two items whose ids are both null also compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ItemBase rhs = obj as ItemBase;
            if (rhs == null)
                return false;

            return this.itemId == rhs.itemId;
        }
        public override string ToString()
        {
            return String.Format("({0}) {1}", Describe.SingularNoun(this),
                DiagnosticUtils.Properties(this, String.Empty, ", ", "grid"));
        }
    }
}
