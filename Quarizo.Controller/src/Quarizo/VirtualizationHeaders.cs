/*
 * Names the virtualization headers and turns parsed FieldsHeader entries back into the typed
 * objects that the VirtualizationHeader subclasses write out. Two arrays group the names allowed
 * on requests and on responses, and static converters map Ordering, FilterOperator and Operation
 * values to and from header text. Single-field readers decode one HeaderField's name and
 * parameters, the list readers apply them to every field of a FieldsHeader, and
 * ReadVirtualizationHeaders dispatches raw headers by name to those readers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quarizo
{
    public class VirtualizationHeaders
    {
        public const string Error = "X-Virtualization-Error";
        public const string Warning = "X-Virtualization-Warnings";
        public const string Schema = "X-Schema";
        public const string Virtualize = "X-Virtualize";
        public const string RecordMax = "X-Record-Max";
        public const string RecordStartIndex = "X-Record-StartIndex";
        public const string RecordCount = "X-Record-Count";
        public const string RecordTotal = "X-Record-Total";
        public const string ResourceComplete = "X-Resource-Complete";
        public const string Fields = "X-Fields";
        public const string Progress = "X-Resource-Progress";
        public const string Order = "X-Order";
        public const string FilterInclude = "X-Filter-Include";

        /// <summary>
        /// Request subset; Fields, the counts and totals, completion, error, warning and schema
        /// appear only in the response list, and Progress is in neither.
        /// </summary>
        public static readonly string[] AllRequestHeaders = new string[]
        {
            Virtualize, FilterInclude, Order, RecordMax, RecordStartIndex
        };

        public static readonly string[] AllResposneHeaders = new string[]
        {
            Virtualize, Fields, FilterInclude, Order, RecordCount, RecordMax, RecordStartIndex, RecordTotal, ResourceComplete, Error, Warning, Schema
        };

        /// <summary>
        /// Shared instances used for the enum-to-text conversions here and in the header writers.
        /// </summary>
        public static StringEnumConverter<Ordering> OrderingConverter = new StringEnumConverter<Ordering>();
        public static StringEnumConverter<FilterOperator> FilterOperatorConverter = new StringEnumConverter<FilterOperator>();
        public static StringEnumConverter<Operation> OperationConverter = new StringEnumConverter<Operation>();

        static Type FromXsType(string xsType)
        {
            return DataFormat.GetTypeFromXsType(xsType);
        }
        public static string ToXsType(Type t)
        {
            return DataFormat.GetXsType(t);
        }

        public static Field GetField(HeaderField hf)
        {
            // Reverses the Fields writer: the type parameter holds an XML Schema type name that
            // DataFormat maps back to a Type.
            return new Field() { Name = hf.Field, Type = FromXsType(hf.ParameterValues["type"]) };
        }

        /// <summary>
        /// Extracts progress values from References in a HeaderField's ParameterValues
        /// </summary>
        public static VirtualizationProgres GetVirtualizationProgres(HeaderField hf)
        {
            VirtualizationProgres vp = new VirtualizationProgres();
            vp.Status = hf.Field;
            vp.Unit = hf.ParameterValues["unit"];
            // todate and expected are read as unsigned 64-bit counts only when present and
            // non-empty, otherwise left unset; Convert.ToUInt64 throws FormatException on
            // non-digits and OverflowException on a negative number.
            string dValue = hf.ParameterValues["todate"];
            if(!string.IsNullOrEmpty(dValue))
                vp.UnitsToDate = Convert.ToUInt64(dValue);
            dValue = hf.ParameterValues["expected"];
            if(!string.IsNullOrEmpty(dValue))
                vp.ExpectedUnits = Convert.ToUInt64(dValue);
            string eValue = hf.ParameterValues["elapsed"];
            // elapsed is parsed by Duration and stored as a nullable TimeSpan.
            if(!string.IsNullOrEmpty(eValue))
                vp.Elapsed = (TimeSpan?)new Duration(eValue);
            return vp;
        }

        public static FieldList GetFieldList(FieldsHeader header)
        {
            FieldList fl = new FieldList();
            Field f;
            foreach(HeaderField nextField in header.Fields)
            {
                f = GetField(nextField);
                fl.Add(f);
            }

            return fl;
        }

        public static FilterSpec GetFilterSpec(HeaderField field)
        {
            FilterOperator op = FilterOperatorConverter.StringToEnum(field.ParameterValues["op"]);
            // Convert.ToBoolean yields false for a missing invert parameter and throws
            // FormatException for text other than true or false, ignoring case.
            bool invert = Convert.ToBoolean(field.ParameterValues["invert"]);
            List<object> values = new List<object>();
            // The first entry is always taken from value, even when it is missing; further ones
            // come from value1 up to value199.
            values.Add(field.ParameterValues["value"]);
            for(int nextValue = 1; nextValue < 200; nextValue++)
            {
                string valueStr = field.ParameterValues["value" + nextValue];
                // Numbering must be contiguous: with value=a, value1=b and value3=d the list is
                // [a, b], because the absent value2 ends the loop.
                if(string.IsNullOrEmpty(valueStr))
                {
                    break;
                }
                values.Add(valueStr);
            }
            FilterSpec fs = FilterSpec.Create(invert, op, values.ToArray());
            fs.FieldName = field.Field;
            return fs;
        }

        public static FilterSpecList GetFilterSpecList(FieldsHeader header)
        {
            FilterSpecList fl = new FilterSpecList();
            FilterSpec f;
            foreach(HeaderField nextField in header.Fields)
            {
                f = GetFilterSpec(nextField);
                fl.Add(f);
            }

            return fl;
        }

        public static OrderSpec GetOrderSpec(HeaderField field)
        {
            // A field written without a by parameter, as ascending order is, passes null to
            // StringToEnum here.
            Ordering order = OrderingConverter.StringToEnum(field.ParameterValues["by"]);
            return new OrderSpec() { FieldName = field.Field, Order = order };
        }

        public static OrderSpecList GetOrderSpecList(FieldsHeader header)
        {
            OrderSpecList osl = new OrderSpecList();
            OrderSpec f;
            foreach(HeaderField nextField in header.Fields)
            {
                f = GetOrderSpec(nextField);
                osl.Add(f);
            }

            return osl;
        }

        public static Operation GetOperation(FieldsHeader fh)
        {
            Operation op = Operation.None;
            Operation actual;
            foreach(HeaderField hf in fh.Fields)
            {
                actual = OperationConverter.StringToEnum(hf.Field);
                // The first field's operation replaces None and later ones are OR-ed in, so the
                // result combines every listed operation.
                if(op == Operation.None)
                    op = actual;
                else
                    op |= actual;
            }
            return op;
        }

        /// <summary>
        /// Reads all virtualization headers.
        /// </summary>
        public static IEnumerable ReadVirtualizationHeaders(HeaderList headers)
        {
            // Runs lazily as an iterator, so cast and parsing errors surface only while the caller
            // enumerates.
            foreach(Header h in headers)
            {
                switch(h.Name)
                {
                    // Each recognised header keeps its raw Header alongside the parsed value; the
                    // cast throws InvalidCastException if a header with this name is not a
                    // FieldsHeader.
                    case Virtualize:
                        VirtualizationCapabilities vc = new VirtualizationCapabilities();
                        vc.Header = h;
                        vc.Operation = GetOperation((FieldsHeader)h);
                        yield return vc;
                        break;

                    case Fields:
                        VirtualizationFields vf = new VirtualizationFields();
                        vf.Header = h;
                        vf.Fields = GetFieldList((FieldsHeader)h);
                        yield return vf;
                        break;

                    case Order:
                        VirtualizationOrder vo = new VirtualizationOrder();
                        vo.Header = h;
                        vo.OrderSpecs = GetOrderSpecList((FieldsHeader)h);
                        yield return vo;
                        break;

                    // Include-filter headers yield nothing, and names not matched by any case are
                    // skipped the same way.
                    case FilterInclude:
                        break;
                }
            }
        }
    }
}
