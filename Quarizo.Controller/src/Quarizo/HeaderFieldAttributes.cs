using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Tag class for an order specification field
    /// </summary>
    [HeaderField]
    public class OrderSpec
    {
        private Ordering order;
        private string fieldName;

        public OrderSpec() { }

        public OrderSpec(string field) : this (field, false) { }

        /// <summary>
        /// Ascending is never set explicitly, so it relies on Order's default value and on
        /// Descending being a different value.
        /// </summary>
        public OrderSpec (string field, bool isDescending) {
            fieldName = field;
            if (isDescending) 
                Order = Ordering.Descending;
        }

        [HeaderFieldParam("by")]
        [XmlElement("by")]
        public Ordering Order {
            get { return order; }
            set { order = value; }
        }


        [HeaderFieldText]
        [XmlElement("fieldName")]
        public string FieldName {
            get { return fieldName; }
            set { fieldName = value; }
        }

        public override string ToString()
        {
            string s = FieldName;
            // For example field "created" with descending order prints "created(desc)".
            if (Order == Ordering.Descending) s += "(desc)";
            return s;
        }

        public override bool Equals(object obj)
        {
            OrderSpec os = obj as OrderSpec;
            if (os == null) return false;
            return FieldName == os.FieldName && Order == os.Order;
        }

        /// <summary>
        /// Combines FieldName and Order so two specs that are Equal hash the same; a null FieldName
        /// always hashes to 0, whatever the Order.
        /// </summary>
        public override int GetHashCode()
        {
            return FieldName == null ? 0 : FieldName.GetHashCode() + Order.GetHashCode();
        }
    }


    /// <summary>
    /// Tag class for a list of OrderSpecs
    /// </summary>
    /// <remarks>
    /// Specified as its own type because the header uses the field names, not
    /// the instance names (i.e. orderings instead of orderSpecList)
    /// </remarks>
    [HeaderFieldArray(typeof(OrderSpec))]
    [XmlRoot(ElementName="orderings", Namespace="urn:quarizo-intelligent-response")]
    public class OrderSpecList: List<OrderSpec>
    {
        /// <summary>
        /// An empty list gives an empty string; two specs print as "Ordered by name,
        /// created(desc)".
        /// </summary>
        public override string ToString()
        {
            if (Count < 1) return string.Empty;
            return "Ordered by " + CollectionUtils.Join(this, ", ");
        }
    }
}
