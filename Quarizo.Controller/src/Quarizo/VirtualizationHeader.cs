/*
 * Pairs a raw Header with a typed value and lets subclasses turn that value back into a header.
 * The base class only stores and prints the Header. Most subclasses override CommitHeader to build
 * a fresh FieldsHeader named after their header constant, with one HeaderField per item, and
 * assign it to Header. The generic subclass instead writes its Value into the Header already
 * assigned, so a Header must be set before it commits. The attributes tie each class to the header
 * name it models.
 */
using System;
using System.Collections.Specialized;

namespace Quarizo
{
    public class VirtualizationHeader
    {
        /// <summary>
        /// Raw header this object models; null until set through Header or replaced by a subclass's
        /// CommitHeader.
        /// </summary>
        Header header;
        
        public Header Header
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// Empty in the base, so overrides can call base.CommitHeader first and then rebuild Header
        /// from their typed state.
        /// </summary>
        protected virtual void CommitHeader()
        {
        }

        public override string ToString()
        {
            // Throws NullReferenceException if no Header has been set.
            return header.ToString();
        }
    }

    [HeaderWithFiedsAttribute(VirtualizationHeaders.Fields)]
    public class VirtualizationFields : VirtualizationHeader
    {
        FieldList fields;

        [HeaderFieldCollection(typeof(Field))]
        public FieldList Fields
        {
            get { return this.fields; }
            set { this.fields = value; }
        }

        protected override void CommitHeader()
        {
            base.CommitHeader();

            FieldsHeader fh = new FieldsHeader();
            fh.Name = VirtualizationHeaders.Fields;

            HeaderField hf; 
            // Each Field becomes a HeaderField carrying its name and a type parameter holding the
            // XML Schema type name from ToXsType, the form VirtualizationHeaders.GetField reads
            // back; a null Fields list throws here.
            foreach(Field f in this.Fields)
            {
                hf = new HeaderField();
                hf.Field = f.Name;
                hf.ParameterValues = new NameValueCollection();
                hf.ParameterValues["type"] = VirtualizationHeaders.ToXsType(f.Type);
                fh.Fields.Add(hf);
            }

            this.Header = fh;
        }
    }

    [HeaderWithFiedsAttribute(VirtualizationHeaders.Order)]
    public class VirtualizationOrder : VirtualizationHeader
    {
        OrderSpecList orderSpecs;

        [HeaderFieldCollection(typeof(OrderSpec))]
        public OrderSpecList OrderSpecs
        {
            get { return this.orderSpecs; }
            set { this.orderSpecs = value; }
        }

        protected override void CommitHeader()
        {
            base.CommitHeader();

            FieldsHeader fh = new FieldsHeader();
            fh.Name = VirtualizationHeaders.Order;

            HeaderField hf;
            foreach(OrderSpec os in this.OrderSpecs)
            {
                hf = new HeaderField();
                hf.Field = os.FieldName;
                hf.ParameterValues = new NameValueCollection();
                // Only descending order writes a by parameter; an ascending spec is sent as the
                // bare field name with an empty parameter collection.
                if(os.Order == Ordering.Descending)
                    hf.ParameterValues["by"] = VirtualizationHeaders.OrderingConverter.EnumToString(os.Order);
                fh.Fields.Add(hf);
            }

            this.Header = fh;
        }
    }

    [HeaderWithFiedsAttribute(VirtualizationHeaders.Virtualize)]
    public class VirtualizationCapabilities : VirtualizationHeader
    {
        Operation operation;

        public Operation Operation
        {
            get { return operation; }
            set { operation = value; }
        }

        protected override void CommitHeader()
        {
            base.CommitHeader();

            FieldsHeader fh = new FieldsHeader();
            fh.Name = VirtualizationHeaders.Virtualize;

            HeaderField hf;
            foreach(Operation nextOperation in Enum.GetValues(typeof(Operation)))
            {
                // A name is added for each Operation enum value that already holds every bit set
                // in this.Operation, since OR-ing this.Operation into such a value leaves it
                // unchanged.
                if((this.Operation | nextOperation) == nextOperation)
                {
                    hf = new HeaderField();
                    hf.Field = VirtualizationHeaders.OperationConverter.EnumToString(nextOperation);
                    fh.Fields.Add(hf);
                }
            }

            this.Header = fh;
        }
    }

    [HeaderWithFiedsAttribute(VirtualizationHeaders.FilterInclude)]
    public class VirtualizationIncludeFilter : VirtualizationHeader
    {
        FilterSpecList filterSpecs;
        public FilterSpecList FilterSpecs
        {
            get { return this.filterSpecs; }
            set { this.filterSpecs = value; }
        }

        protected override void CommitHeader()
        {
            base.CommitHeader();

            FieldsHeader fh = new FieldsHeader();
            fh.Name = VirtualizationHeaders.FilterInclude;

            HeaderField hf;
            // Each filter spec becomes a HeaderField holding just its field name; no operator,
            // invert flag or values are written here.
            foreach(FilterSpec fs in this.FilterSpecs)
            {
                hf = new HeaderField();
                hf.Field = fs.FieldName;
                hf.ParameterValues = new NameValueCollection();
                fh.Fields.Add(hf);
            }

            this.Header = fh;
        }
    }

    public class VirtualizationHeader<Tvalue> : VirtualizationHeader
    {
        Tvalue theValue;

        public Tvalue Value
        {
            get { return theValue; }
            set { theValue = value; }
        }

        protected override void CommitHeader()
        {
            base.CommitHeader();

            // Overwrites only the Value of the Header already assigned; Convert.ToString turns an
            // int such as 25 into "25" and a bool into "True" or "False".
            this.Header.Value = Convert.ToString(this.Value);
        }
    }

    /// <summary>
    /// The int and bool subclasses below carry a single scalar in the header's value rather than a
    /// field list.
    /// </summary>
    [Header(VirtualizationHeaders.RecordMax)]
    public class VirtualizationRecordMax : VirtualizationHeader<int> { }

    [Header(VirtualizationHeaders.RecordCount)]
    public class VirtualizationRecordCount : VirtualizationHeader<int> { }

    [Header(VirtualizationHeaders.RecordStartIndex)]
    public class VirtualizationRecordStartIndex : VirtualizationHeader<int> { }

    [Header(VirtualizationHeaders.RecordTotal)]
    public class VirtualizationRecordTotal : VirtualizationHeader<int> { }

    [Header(VirtualizationHeaders.ResourceComplete)]
    public class VirtualizationResourceComplete : VirtualizationHeader<bool> { }
}
