/*
 * Represents an indicator as a recursive tree serialized with XmlSerializer. An Indicator element
 * carries an operator attribute, a list of IndicatorItem leaves and a list of nested Indicator
 * elements of the same type. Replacing either list raises PropertyChanging and PropertyChanged.
 * Equals compares the operator and both lists, and Clone copies the whole tree. GetXmlSchema
 * supplies the schema for the type, read from a file on first use and cached in a static field.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo.Model
{

    [XmlRoot("Indicator")]
    [XmlSchemaProvider("GetXmlSchema")]
    [Quarizo.XsdDataFormat("http://schemas.quarizo.com/2010/09/", "ioc")]
    public partial class TIPIndicator : Quarizo.IXmlNoNamespaceSchemaLocationUser, System.ICloneable, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging
    {
        /// <summary>
        /// This is the only constructor, so every instance, including those made by XmlSerializer
        /// and by Clone, takes its schema location from DataFormat.GetSchema for this type rather
        /// than from another object.
        /// </summary>
        public TIPIndicator()
        {
            NoNamespaceSchemaLocation = Quarizo.DataFormat.GetSchema(typeof(Quarizo.Model.TIPIndicator));
        }

        /// <summary>
        /// Values meant for Operator. The auto-property accepts any string and raises no change
        /// events.
        /// </summary>
        public const string OrOperator = "OR";
        public const string AndOperator = "AND";

        /// <summary>
        /// Both lists start null and stay null until a list is assigned.
        /// </summary>
        private List<IndicatorItem> _iIndicatorItems;
        private List<TIPIndicator> _iTipIndicators;

        [XmlAttribute("operator")]
        public string Operator { get; set; }


        [XmlElement("IndicatorItem")]
        public List<IndicatorItem> IndicatorItems
        {
            get
            {
                return _iIndicatorItems;
            }
            set
            {
                // Reference check: a change is reported only when a different list object is
                // assigned. Adding to or removing from the current list raises nothing.
                if (value == _iIndicatorItems) return;
                OnPropertyChanging("IndicatorItems");
                _iIndicatorItems = value;
                OnPropertyChanged("IndicatorItems");
            }
        }

        [XmlElement("Indicator")]
        public List<TIPIndicator> TipIndicators
        {
            get
            {
                return _iTipIndicators;
            }
            set
            {
                if (value == _iTipIndicators) return;
                OnPropertyChanging("TipIndicators");
                _iTipIndicators = value;
                OnPropertyChanged("TipIndicators");
            }
        }


        /// ComponentModel Event code

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        protected virtual void OnPropertyChanging(string property)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(property));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
        }

        #region Equality & Performance

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">The object to compare to the current instance.</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Operator uses ordinal string equality; the two lists are compared through
            // CollectionUtils.CollectionsEqual.
            TIPIndicator other = obj as TIPIndicator;
            if (other == null) return false;
            return this.Operator == other.Operator
                && Quarizo.CollectionUtils.CollectionsEqual(this.IndicatorItems, other.IndicatorItems)
                && Quarizo.CollectionUtils.CollectionsEqual(this.TipIndicators, other.TipIndicators);
        }

        /// <summary>
        /// N/A (we shouldn't be using hashes with this object)
        /// </summary>
        /// <returns>The object's hash code.</returns>
        public override int GetHashCode()
        {
            // Identity hash, independent of the values Equals compares.
            return base.GetHashCode();
        }

        #endregion

        /// <summary>
        /// The returned qualified name is the schema type TIPIndicator with an empty namespace,
        /// which is separate from the Indicator element name set by XmlRoot. The schema path is
        /// relative, and one parsed schema is cached in xmlSchema and shared by all instances.
        /// </summary>
        private static string xmlQn = "TIPIndicator";
        private static string xmlSchemaPath = "tipindicator.xsd";
        private static System.Xml.Schema.XmlSchema xmlSchema = null;

        /// <summary>
        /// Required for schema generation.
        /// </summary>
        public static System.Xml.XmlQualifiedName GetXmlSchema(System.Xml.Schema.XmlSchemaSet schemas)
        {
            // Reads the schema only while the cache is empty; later calls reuse the cached object.
            if (TIPIndicator.xmlSchema == null)
            {
                using (System.Xml.XmlReader decoderReader = System.Xml.XmlReader.Create(xmlSchemaPath))
                {
                    // Problems found while reading are written to Trace as severity and message,
                    // with ": " and the exception text appended when there is one. For example, a
                    // warning with no exception becomes "Warning <message>".
                    TIPIndicator.xmlSchema = System.Xml.Schema.XmlSchema.Read(decoderReader, (sender, e) =>
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("{0} {1}{2}", e.Severity, e.Message, e.Exception == null ? string.Empty : ": " + e.Exception.ToString()));
                    });
                }
            }

            // Checking Contains keeps repeated calls from adding the same schema object to the set
            // twice.
            if (!schemas.Contains(TIPIndicator.xmlSchema))
                schemas.Add(TIPIndicator.xmlSchema);
            string ns = string.Empty;
            return new System.Xml.XmlQualifiedName(xmlQn, ns);
        }

        private string noNamespaceSchemaLocation;

        public string NoNamespaceSchemaLocation { get { return noNamespaceSchemaLocation; } set { noNamespaceSchemaLocation = value; } }

        /// <summary>
        /// Recursive deep copy: each item and each nested indicator is cloned, null lists stay
        /// null, and an empty list becomes a new empty list. The copy gets its schema location from
        /// the constructor, and handlers are not copied.
        /// </summary>
        public object Clone()
        {
            TIPIndicator ret = new TIPIndicator();
            ret.Operator = this.Operator;
            if (IndicatorItems != null)
            {
                ret.IndicatorItems = new List<IndicatorItem>();
                foreach (var x in IndicatorItems)
                {
                    ret.IndicatorItems.Add((IndicatorItem)x.Clone());
                }
            }
            if (TipIndicators != null)
            {
                ret.TipIndicators = new List<TIPIndicator>();
                foreach (var x in TipIndicators)
                {
                    ret.TipIndicators.Add((TIPIndicator)x.Clone());
                }
            }

            return ret;
        }
    }
}
