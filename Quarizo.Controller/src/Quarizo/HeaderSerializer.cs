/*
 * Turns header lines and header field text into structured objects and back. Raw lines are split
 * into name/value pairs. A regex parses each value into fields with optional name=value
 * parameters, and headers are then sorted into plain or field-bearing shapes. Each instance keeps
 * a table of serializers keyed by type, prefilled for filter, order, field-list and progress
 * types, and generic Deserialize and Serialize calls are routed through that table. Application
 * settings decide whether values are RFC822-quoted and URL-escaped; decoding applies the two steps
 * in the opposite order to encoding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;
using Quarizo.Properties;

namespace Quarizo
{
    /*
    INTRODUCTION
   
    This file contains the implementation of types that serialize and de-serialize Quarizo headers.
    A header is a single line comprising field:value or name:value pairs with extended parameters in the value part.
    
    Name and value are separated by ':'
    Optional field parameters follow a semicolon
    Field parameters are expressed as name=value
    Values can be URL encoded and RFC822 encoded depending on the application settings
   
    field matches [\w\%]+
    
    value can be a quoted string, an empty quoted string, or any sequence up to the next ';'
    */
    public class HeaderSerializer
    {
        /// <summary>
        /// Quotes first and escapes second, each only when its setting is on. With both settings
        /// off, the text comes back unchanged.
        /// </summary>
        public static string HeaderEncode (string text)
        {
            string encoded = text;

            if (Settings.Default.HeaderFieldValuesAreRFC822Encoded)
            {
                encoded = Rfc822.QuoteValue (encoded);
            }

            if (Settings.Default.HeaderFieldValuesAreURLEncoded)
            {
                encoded = Uri.EscapeUriString (encoded);
            }

            return encoded;
        }

        /// <summary>
        /// Mirrors HeaderEncode by unescaping before unquoting, which is the reverse of the
        /// encoding order.
        /// </summary>
        public static string HeaderDecode (string text)
        {
            string decoded = text;

            if (Settings.Default.HeaderFieldValuesAreURLEncoded)
            {
                decoded = Uri.UnescapeDataString (decoded);
            }

            if (Settings.Default.HeaderFieldValuesAreRFC822Encoded)
            {
                decoded = Rfc822.Unquote (decoded);
            }

            return decoded;
        }


        /// <summary>
        /// Splits a name from its value in GetNameValues; only the first occurrence on a line is
        /// used.
        /// </summary>
        public static string NameValueSep = ":";
        public static string HeaderFieldGroupName = "field";
        public static string HeaderFieldParamsGroupName = "param";
        public static string HeaderFieldValsGroupName = "val";

        /// <summary>
        /// Matches a field name made of word characters or '%', then zero or more ';name=value'
        /// parameters. A value can be an empty quoted string (which captures an empty val), a
        /// quoted string that may contain escaped backslashes or quotes, or any run of characters
        /// up to the next ';'. Each parameter adds one capture to both the param group and the val
        /// group. Example: 'price;op=gt;value=5' gives field 'price', params 'op' and 'value', and
        /// vals 'gt' and '5'.
        /// </summary>
        public static string HeaderFieldsRegexPattern =
            "((?<field>[\\w\\%]+)(\\;(?<param>[^\\=]+)\\=((\\\"\\\"(?<val>))|(\\\"(?<val>(\\\\\\\\|\\\\\\\"|[^\\\"])+)\\\")|(?<val>[^\\;]+)))*)";
		
        /// <summary>
        /// Declared after the pattern so static initialization finds the pattern already set. The
        /// regex is built once, so later assignments to the public pattern field do not change
        /// parsing.
        /// </summary>
        static Regex headerValueRegex = new Regex (HeaderFieldsRegexPattern);




        /// <summary>
        /// Instances of this table contain available header serializers.
        /// </summary>
        public class HeaderSerializerTypeMap : Dictionary<Type, IHeaderSerializer>
        {
            public HeaderSerializerTypeMap()
            {
            }
        }
        /// <summary>
        /// Keys are exact types, so a subclass of a registered type finds no serializer.
        /// </summary>
        HeaderSerializerTypeMap serializers;




        /// <summary>
        /// Lines without a separator go to the debug trace instead of causing a failure.
        /// </summary>
        public static NameValueCollection GetNameValues (IEnumerable<string> lines)
        {
            return GetNameValues (lines, delegate (string line)
            {
                Debug.WriteLine ("Skipping: {0}", line);
            });
        }

        /// <summary>
        /// Splits each line at its first ':' into a name and a raw value; the value is neither
        /// decoded nor trimmed. A repeated name gathers several values under one key. Example:
        /// 'X-Order: a;by=asc' gives name 'X-Order' and value ' a;by=asc', keeping the leading
        /// space.
        /// </summary>
        public static NameValueCollection GetNameValues (IEnumerable<string> lines, Action<string> skipping)
        {
            NameValueCollection values = new NameValueCollection ();

            foreach (string line in lines)
            {
                int sepIndex = line.IndexOf (NameValueSep);
                if (sepIndex < 0)
                {
                    // A line without ':' goes only to the callback and is never added to the
                    // collection.
                    skipping (line);
                }
                else
                {
                    string name = line.Substring (0, sepIndex);
                    int valueStart = sepIndex + NameValueSep.Length;
                    string value = line.Substring (valueStart);
                    values.Add (name, value);
                }
            }

            return values;
        }

        public static IEnumerable<HeaderField> ReadFields (string text)
        {
            // The default callback traces the message and returns false, so parsing stops at the
            // first structural problem.
            return ReadFields (text, delegate (object message)
            {
                Debug.WriteLine (message);
                return false;
            });
        }

        public static IEnumerable<HeaderField> ReadFields (string text, Predicate<object> shouldContinue)
        {
            // Field names stay undecoded on this path, but parameter values are still decoded.
            return ReadFields (text, shouldContinue, false);
        }

        /// <summary>
        /// Walks the regex matches lazily and builds one HeaderField per match; no work happens
        /// until the caller enumerates. On a structural problem, the callback gets a message and
        /// decides whether to go on. A false reply ends the sequence without yielding the current
        /// field. A field name is decoded only when both the caller flag and the
        /// HeaderFieldsAreEncoded setting are on, while every parameter value goes through
        /// HeaderDecode.
        /// </summary>
        public static IEnumerable<HeaderField> ReadFields (string text, Predicate<object> shouldContinue, bool fieldIsEncoded)
        {
            // NextMatch resumes after the previous match, so the fields in one text are read left
            // to right.
            for (Match match = headerValueRegex.Match (text); match.Success; match = match.NextMatch ())
            {
                HeaderField field = new HeaderField ();

                string fieldName = match.Groups [HeaderFieldGroupName].Value;
                if (
                    Settings.Default.HeaderFieldsAreEncoded &&
                    fieldIsEncoded
                    )
                {
                    fieldName = HeaderDecode (fieldName);
                }

                field.Field = fieldName;


                // Each ';name=value' in the match adds one capture to both groups, so the i-th
                // param pairs with the i-th val.
                Group names = match.Groups [HeaderFieldParamsGroupName];
                Group vals = match.Groups [HeaderFieldValsGroupName];


                if (names != null)
                {
                    if (vals == null &&
                        !shouldContinue (string.Format ("{0}: Parameters require values: {1}", field.Field, names)))
                        yield break;

                    // A mismatch in capture counts is reported, and a false reply ends enumeration
                    // before this field is yielded.
                    if (names.Captures.Count != vals.Captures.Count &&
                        !shouldContinue (string.Format ("{0}: Wrong number of params for values: Params={{{1}}}, Values={{{2}}}", field.Field, names, vals)))
                        yield break;

                    // A field with no parameters still gets an empty collection, which is why
                    // ReadHeaders also checks Count.
                    field.ParameterValues = new NameValueCollection ();
                    for (int i = 0; i < names.Captures.Count; i++)
                    {
                        string name = names.Captures [i].Value;
                        string valueText = vals.Captures [i].Value;
                        string value = HeaderDecode (valueText);

                        // Add keeps duplicates, so a repeated parameter name holds several values
                        // under one key.
                        field.ParameterValues.Add (name, value);
                    }
                }

                yield return field;
            }
        }


        /// <summary>
        /// For each header name the predicate accepts, parses every value and picks a shape. The
        /// raw value is kept when no fields parse. The bare field name is used when exactly one
        /// field has no parameters. Otherwise the result is a FieldsHeader that keeps both the raw
        /// text and the parsed fields. Results are produced lazily as the caller enumerates.
        /// </summary>
        public static IEnumerable<Header> ReadHeaders (NameValueCollection source, Predicate<string> match)
        {
            foreach (string name in source.AllKeys)
            {
                if (match (name))
                {
                    // Each value stored under the name becomes its own header. It is parsed with
                    // the default tracing callback and with field names left undecoded.
                    string[] values = source.GetValues (name);
                    foreach (string value in values)
                    {
                        HeaderFieldList fields = new HeaderFieldList (ReadFields (value));
                        if (fields.Count == 0)
                        {
                            yield return new Header {Name = name, Value = value};
                        }
                        else if (fields.Count == 1 && (fields [0].ParameterValues == null || fields [0].ParameterValues.Count == 0))
                        {
                            yield return new Header {Name = name, Value = fields [0].Field};
                        }
                        else
                        {
                            yield return new FieldsHeader {Name = name, Value = value, Fields = fields};
                        }
                    }
                }
            }
        }




        public static void WriteHeaders (NameValueCollection output,
                                         IEnumerable<Header> headers)
        {
            foreach (Header header in headers)
            {
            }
        }



        /// <summary>
        /// Converts the 'text' to 'T'
        /// </summary>
        public T Deserialize<T> (string text)
        {
            return Deserialize<T> (text, false);
        }

        /// <summary>
        /// Looks up exactly T. When no serializer is registered, it throws HeaderException only if
        /// asked to, and otherwise returns default(T), which is null for reference types. The
        /// parsed object is cast to T, so a serializer that returns another type raises
        /// InvalidCastException.
        /// </summary>
        public T Deserialize<T> (string text, bool throwOnError)
        {
            if (!serializers.ContainsKey (typeof (T)))
            {
                if (throwOnError)
                    throw new HeaderException ("No serializer for type " + typeof (T).ToString ());

                return default (T);
            }
            else
            {
                IHeaderSerializer serializer = serializers [typeof (T)];
                return (T) serializer.Parse (text);
            }
        }

        /// <summary>
        /// Write 'T' to text
        /// </summary>
        public void Serialize<T> (T obj, TextWriter writer)
        {
            Serialize<T> (obj, writer, false);
        }

        /// <summary>
        /// Writes nothing when no serializer matches and throwOnError is false. Otherwise it writes
        /// the formatted text followed by a line break.
        /// </summary>
        public void Serialize<T> (T obj, TextWriter writer, bool throwOnError)
        {
            if (!serializers.ContainsKey (typeof (T)))
            {
                if (throwOnError)
                    throw new HeaderException ("No serializer for type " + typeof (T).ToString ());
            }
            else
            {
                IHeaderSerializer serializer = serializers [typeof (T)];
                string output = serializer.Format (obj);
                writer.WriteLine (output);
            }
        }
        public HeaderSerializer()
        {
            // Registers the built-in serializers; callers can replace or extend the table through
            // Serializers.
            serializers = new HeaderSerializerTypeMap();
            serializers [typeof (FilterSpecList)] = new FilterSpecListHS();
            serializers [typeof (OrderSpecList)] = new OrderSpecListHS();
            serializers [typeof (FieldList)] = new FieldListHS();
            serializers [typeof (VirtualizationProgres)] = new VirtualizationProgressHS();

        }

        /// <summary>
        /// Assigning a null table makes the next Deserialize or Serialize call throw during lookup.
        /// </summary>
        public HeaderSerializerTypeMap Serializers
        {
            get { return serializers; }
            set { serializers = value; }
        }



        #region Header Serializers
        public class FilterSpecListHS : IHeaderSerializer
        {
            /// <summary>
            /// Parses with a callback that gives up at the first structural problem and with
            /// field-name decoding turned on. The fields are then handed to the filter builder
            /// under the header name X-Filter-Include.
            /// </summary>
            public object Parse(string text)
            {
                HeaderFieldList headerFields = new HeaderFieldList(ReadFields(
                    text,
                    delegate (object obj)
                    {
                        return false;
                    },
                    true
                ));

                return VirtualizationHeaders.GetFilterSpecList(new FieldsHeader {Fields = headerFields, Name = "X-Filter-Include"});
            }

            /// <summary>
            /// Emits one field per filter, named after the filter's field, with op and invert
            /// parameters plus value parameters that depend on the filter kind. The field list's
            /// ToString produces the final header text.
            /// </summary>
            public string Format (object obj)
            {
                if (obj == null)
                    throw new ArgumentNullException ("obj");

                FilterSpecList filters = (FilterSpecList) obj;


                HeaderFieldList fields = new HeaderFieldList();


                foreach (FilterSpec total in filters)
                {
                    HeaderField field = new HeaderField();

                    field.Field =  total.FieldName;
                    if (field.ParameterValues == null)
                        field.ParameterValues = new NameValueCollection();

                    field.ParameterValues ["op"] = VirtualizationHeaders.FilterOperatorConverter.EnumToString (total.Operator);
                    // Convert.ToString on a bool gives 'True' or 'False', and lowering the case
                    // gives 'true' or 'false'.
                    field.ParameterValues ["invert"] = Convert.ToString (total.IsInverted).ToLower();

                    BetweenFilterSpec bFilter = total as BetweenFilterSpec;

                    // A between filter contributes its bounds as value and value1.
                    if (bFilter != null)
                    {
                        field.ParameterValues ["value"] = Convert.ToString (bFilter.StartValue);
                        field.ParameterValues ["value1"] = Convert.ToString (bFilter.EndValue);
                    }

                    ComparisonFilterSpec comparisonFilter = total as ComparisonFilterSpec;

                    // A comparison filter adds its operand unless the operator is IsNull, which
                    // takes none.
                    if (comparisonFilter != null && total.Operator != FilterOperator.IsNull)
                    {
                            field.ParameterValues ["value"] = Convert.ToString(comparisonFilter.Value);
                    }

                    InFilterSpec logicalFilter = total as InFilterSpec;

                    // An in-list filter spreads its values over value, value1, value2 and so on,
                    // and an empty list adds no value parameter. Example: values 3, 7 and 9 give
                    // value=3, value1=7 and value2=9.
                    if (logicalFilter != null)
                    {
                        object[] values = logicalFilter.GetValues();

                        if (values.Length > 0)
                            field.ParameterValues ["value"] = Convert.ToString (values [0]);

                        if (values.Length > 1)
                        {
                            for (int i = 1; i < values.Length; i++)
                            {
                                field.ParameterValues ["value" + i] = Convert.ToString (values [i]);
                            }
                        }
                    }

                    fields.Add(field);
                }

                return fields.ToString();
            }
        }

        public class OrderSpecListHS : IHeaderSerializer
        {
            /// <summary>
            /// Parses with the tracing callback and undecoded field names, then builds the order
            /// list under the header name X-Order.
            /// </summary>
            public object Parse (string text)
            {
                HeaderFieldList headerFields = new HeaderFieldList (ReadFields (text));

                return VirtualizationHeaders.GetOrderSpecList (new FieldsHeader {Fields = headerFields, Name = "X-Order"});
            }

            public string Format (object obj)
            {
                if (obj == null)
                    throw new ArgumentNullException ("obj");

                OrderSpecList orderings = (OrderSpecList) obj;

                HeaderFieldList fields = new HeaderFieldList();

                foreach (OrderSpec spec in orderings)
                {
                    HeaderField field = new HeaderField();
                    field.Field = spec.FieldName;

                    if (field.ParameterValues == null)
                        field.ParameterValues = new NameValueCollection();

                    string convertedOrder = VirtualizationHeaders.OrderingConverter.EnumToString (spec.Order);

                    // When the converter returns null or empty, the 'by' parameter is left out and
                    // the field carries only its name.
                    if (!string.IsNullOrEmpty (convertedOrder))
                        field.ParameterValues ["by"] = convertedOrder;

                    fields.Add (field);
                }

                return fields.ToString();
            }
        }

        public class VirtualizationProgressHS : IHeaderSerializer
        {
            /// <summary>
            /// Only the first parsed field is used, and text that yields no fields gives null.
            /// </summary>
            public object Parse (string text)
            {
                HeaderFieldList fields = new HeaderFieldList (ReadFields (text));

                if (fields.Count < 1)
                    return null;
                return VirtualizationHeaders.GetVirtualizationProgres (fields[0]);
            }

            public string Format(object obj)
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        
        public class FieldListHS : IHeaderSerializer
        {
            /// <summary>
            /// Parses with the tracing callback and undecoded field names, then passes the fields
            /// to the field-list builder under the header name X-Order.
            /// </summary>
            public object Parse (string text)
            {
                HeaderFieldList headerFields = new HeaderFieldList (ReadFields (text));

                return VirtualizationHeaders.GetFieldList (new FieldsHeader{Fields = headerFields, Name = "X-Order"});
            }

            /// <summary>
            /// Writes one field per entry, named after the entry, with a 'type' parameter holding
            /// the entry's type converted by ToXsType.
            /// </summary>
            public string Format (object obj)
            {
                if (obj == null)
                    throw new ArgumentNullException ("obj");

                FieldList orderings = (FieldList) obj;

                HeaderFieldList fields = new HeaderFieldList();

                foreach (Field spec in orderings)
                {
                    HeaderField field = new HeaderField();
                    field.Field = spec.Name;

                    if (field.ParameterValues == null)
                        field.ParameterValues = new NameValueCollection();

                    field.ParameterValues["type"] =
                        VirtualizationHeaders.ToXsType(spec.Type);

                    fields.Add(field);
                }

                return fields.ToString();
            }
        }
    }





    #endregion

}
