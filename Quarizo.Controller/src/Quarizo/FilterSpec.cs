/*
 * Models query filter conditions as XML-serializable objects and renders them as text.
 * FilterSpec.Create picks a subclass from the operator, sets Operator and IsInverted, then passes
 * the values to the virtual SetValues, so each subclass decides how many values it keeps: none for
 * the base, one for ValueFilterSpec and its comparison subclasses, two for between and any number
 * for in. GetValues and EnumValues read those values back for ToString and for
 * FilterSpecList.IsStringInValues. FilterSpecList collects filters, checks each added filter's
 * field name against an optional FieldList and joins the filters into a where clause.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Base classes for all filter specifications
    /// </summary>
    [XmlInclude(typeof(ComparisonFilterSpec))]
    [XmlInclude(typeof(BetweenFilterSpec))]
    [XmlInclude(typeof(InFilterSpec))]
    [XmlRoot("filter", Namespace = "urn:quarizo-intelligent-response")]
    // CA1036: override methods on comparable types
    // We don't implement IComparable, so this warning isn't applicable
#pragma warning disable 1036
    [HeaderField()]
    public class FilterSpec
#pragma warning restore 1036
    {
        private string fieldName;
        //
        // Operator comparison: equals, contains, startswith, etc.
        //
        private FilterOperator op;
        public bool isInverted;

        /// <summary>
        /// Shorthand for the three-argument Create with inversion turned off.
        /// </summary>
        public static FilterSpec Create(FilterOperator fo, params object[] values)
        {
            return Create(false, fo, values);
        }

        /// <summary>
        /// Create a filter spec based on the type
        /// </summary>
        public static FilterSpec Create(bool invert, FilterOperator fo, params object[] values)
        {
            FilterSpec fs = null;
            // IsNull gets the base class, whose SetValues ignores any values; every operator not
            // listed falls to ComparisonFilterSpec, which keeps only the first value. For example
            // Create(FilterOperator.Between, 1, 10) yields a BetweenFilterSpec with StartValue 1
            // and EndValue 10.
            switch(fo)
            {
                case FilterOperator.IsNull:
                    fs = new FilterSpec();
                    break;

                case FilterOperator.Between:
                    fs = new BetweenFilterSpec();
                    break;

                case FilterOperator.In:
                    fs = new InFilterSpec();
                    break;

                default:
                    fs = new ComparisonFilterSpec();
                    break;
            }

            fs.Operator = fo;
            fs.IsInverted = invert;
            // Values are applied last, once the chosen subclass exists; FieldName is not set here
            // and stays null until the caller assigns it.
            fs.SetValues(values);

            return fs;
        }

        [HeaderFieldText()]
        [XmlElement("fieldName")]
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        [HeaderFieldParam("op")]
        [XmlElement("op")]
        public FilterOperator Operator
        {
            get { return op; }
            set { op = value; }
        }

        [XmlElement("invert")]
        [HeaderFieldParam("invert")]
        public bool IsInverted
        {
            get { return isInverted; }
            set { isInverted = value; }
        }

        /// <summary>
        /// The base holds no values, so its enumeration is empty; subclasses override this together
        /// with GetValues and SetValues.
        /// </summary>
        public virtual IEnumerable<Object> EnumValues()
        {
            yield break;
        }

        public virtual Object[] GetValues()
        {
            return new Object[] { };
        }

        public virtual void SetValues(params Object[] vals)
        {
        }

        /// <summary>
        /// Concatenates field name, operator text and comma-joined values with no spaces between
        /// them; ComparisonFilterSpec replaces this with a quoted form.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}{1}{2}",
                FieldName,
                VirtualizationHeaders.FilterOperatorConverter.EnumToString(Operator),
                CollectionUtils.Join(GetValues(), ","));
        }
    }

    /// <summary>
    /// Some operators only take one value
    /// </summary>
    [XmlRoot("filter", Namespace = "urn:quarizo-intelligent-response")]
    public class ValueFilterSpec : FilterSpec
    {
        /// <summary>
        /// Backing store for the single value; ComparisonFilterSpec.Value and
        /// BetweenFilterSpec.StartValue both read and write it, so it is serialized once, as the
        /// value element.
        /// </summary>
        private object primaryValue;

        [XmlElement("value")]
        public object PrimaryValue
        {
            get { return primaryValue; }
            // The change event is raised on every assignment, including when the new value equals
            // the old one.
            set { primaryValue = value; OnPrimaryValueChanged(); }
        }

        public event EventHandler
            PrimaryValueChanged;

        protected virtual void OnPrimaryValueChanged()
        {
            if (PrimaryValueChanged != null)
                PrimaryValueChanged(this, EventArgs.Empty);
        }

        public override IEnumerable<object> EnumValues()
        {
            yield return PrimaryValue;
        }

        public override Object[] GetValues()
        {
            return new[] { PrimaryValue };
        }

        /// <summary>
        /// An empty array leaves PrimaryValue untouched and raises no event; values after the first
        /// are ignored.
        /// </summary>
        public override void SetValues(params Object[] vals)
        {
            if (vals.Length > 0)
                this.PrimaryValue = vals[0];
        }
    }

    public class ComparisonFilterSpec : ValueFilterSpec
    {
        /// <summary>
        /// Formats field name, operator and value in that order, with the field name and value
        /// wrapped in single quotes.
        /// </summary>
        protected const string filterPattern = "'{0}' {1} '{2}'";

        /// <summary>
        /// XmlIgnore keeps the value from being written twice, since PrimaryValue already
        /// serializes it as the value element.
        /// </summary>
        [XmlIgnore()]
        [HeaderFieldParam("value")]
        public virtual Object Value
        {
            get { return PrimaryValue; }
            set { PrimaryValue = value; }
        }

        public override string ToString()
        {
            return String.Format(filterPattern,
                                 FieldName,
                                 Operator,
                                 PrimaryValue);
        }

    }

     public class PartialStringFilterSpec : ComparisonFilterSpec
    {
        /// <summary>
        /// Characters at whose first occurrence the partial string is cut; the constructor seeds it
        /// with newline and carriage return, and AddCharToTruncateAt appends more, duplicates
        /// included.
        /// </summary>
        private List<Char> charsToTruncateAt = new List<char>();

        public PartialStringFilterSpec()
        {
            charsToTruncateAt.Add('\n');
            charsToTruncateAt.Add('\r');
        }

        public void AddCharToTruncateAt(Char c)
        {
            charsToTruncateAt.Add(c);
        }

        public string FormatPartialString(Object o)
        {
            // A non-string argument becomes null through the as cast and is returned as null; an
            // empty string is returned unchanged.
            string result = o as string;

            if (String.IsNullOrEmpty(result))
                return result;

            // IndexOfAny gives the position of the earliest truncation character, which is also
            // the length of the text before it: for "ab", a newline, then "cd" it is 2 and the
            // result is "ab".
            int length = result.IndexOfAny(charsToTruncateAt.ToArray());

            if (length >= 0)
            {
                return result.Substring(0, length);
            }
            else
            {
                return result;
            }

        }

        /// <summary>
        /// Turns a possibly multi-line string into a filter: a truncated value becomes a StartsWith
        /// match on the part before the cut, an untruncated one an Equal match on the whole string.
        /// For example "abc" followed by a carriage return and "x" gives StartsWith "abc", while
        /// plain "abc" gives Equal "abc". Non-string input leaves the filter unchanged.
        /// </summary>
        public void SetProperties(object o)
        {
            string fullString = FormatPartialString(o);

            if(fullString != null)
            {
                // if the partial is equal to the full string then there should / can be no need to tree filter
                // set up the filter to not use a tree (the default)
                if(!fullString.Equals(o))
                {
                    Operator = FilterOperator.StartsWith;
                }
                else
                {
                    Operator = FilterOperator.Equal;
                }
                Value = fullString;
            }
        }
    }

    /// <summary>
    /// Spec for the between operator, which takes two values
    /// </summary>
    [XmlRoot("filter", Namespace = "urn:quarizo-intelligent-response")]
    public class BetweenFilterSpec : ValueFilterSpec
    {
        /// <summary>
        /// Only the end of the range needs its own field; the start lives in PrimaryValue.
        /// </summary>
        private object endValue;

        [HeaderFieldParam("value")]
        [XmlIgnore()]
        public object StartValue
        {
            get { return PrimaryValue; }
            set { PrimaryValue = value; }
        }
        [HeaderFieldParam("value1")]
        [XmlElement("value1")]
        public object EndValue
        {
            get { return endValue; }
            set { endValue = value; }
        }

        public override IEnumerable<object> EnumValues()
        {
            yield return StartValue;
            yield return EndValue;
        }

        public override Object[] GetValues()
        {
            return new[] { StartValue, EndValue };
        }

        /// <summary>
        /// A single value sets only the start and leaves EndValue as it was.
        /// </summary>
        public override void SetValues(params Object[] vals)
        {
            if (vals.Length > 0) this.StartValue = vals[0];
            if (vals.Length > 1) this.EndValue = vals[1];
        }
    }

    /// <summary>
    /// Specification for a filter whose operator is In and takes a list of arguments.
    /// </summary>
    [XmlRoot("filter", Namespace = "urn:quarizo-intelligent-response")]
    public class InFilterSpec : FilterSpec
    {
        /// <summary>
        /// Null until Values or SetValues assigns a list, so GetValues needs one of those to have
        /// run first.
        /// </summary>
        private List<Object> values;

        [HeaderFieldParam("value", IndexedFormat = "value{0}")]
        [XmlElement("value")]
        public List<Object> Values
        {
            get { return values; }
            set { values = value; }
        }

        public override IEnumerable<Object> EnumValues()
        {
            return values;
        }

        public override Object[] GetValues()
        {
            return Values.ToArray();
        }

        public override void SetValues(params Object[] vals)
        {
            // Copies the argument array into a new list, replacing any earlier values.
            Values = new List<object>(vals);
        }
    }

    /// <summary>
    /// List of filter constraints
    /// </summary>
    // CA1036: override methods on comparable types
    // We don't implement IComparable, so this warning isn't applicable
    #pragma warning disable 1036
    [XmlInclude(typeof(ComparisonFilterSpec))]
    [XmlRoot("filters", Namespace = "urn:quarizo-intelligent-response")]
    public class FilterSpecList : List<FilterSpec>
    #pragma warning restore 1036
    {
        /// <summary>
        /// Optional field catalogue; while it is null, Add accepts filters for any field name.
        /// </summary>
        private FieldList fields;

        public FilterSpecList()
        {
        }

        public FilterSpecList(FieldList fields)
        {
            this.fields = fields;
        }

        /// <summary>
        /// Info on fields used for constraining the values that the filter can use.
        /// </summary>
        [XmlIgnore()]
        public FieldList Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        /// <summary>
        /// Determine if any of the filter values contain the given string.
        /// </summary>
        /// <returns>true if the given substring is one of the filter's values.</returns>
        public bool IsStringInValues(string s)
        {
            // Each value is formatted with {0}, so a null value becomes an empty string, and an
            // empty search string matches any filter that has at least one value. For example s
            // "ab" matches a value of "cabin".
            foreach (FilterSpec filter in this)
                foreach (object val in filter.GetValues())
                    if ((string.Format("{0}", val)).Contains(s))
                        return true;
            return false;
        }

        /// <summary>
        /// Only the field's name is stored; the filter goes through this class's Add, so it is
        /// checked against Fields when they are set.
        /// </summary>
        public void AddComparison(Field field, FilterOperator op, object value)
        {
            ComparisonFilterSpec cm = new ComparisonFilterSpec();
            cm.FieldName = field.Name;
            cm.Operator = op;
            cm.Value = value;
            Add(cm);
        }

        protected virtual Field FindField(FilterSpec fs)
        {
            // Matches on exact name equality; Add treats a null result as no matching field, and
            // subclasses may override the lookup.
            return Fields.Find(f => f.Name == fs.FieldName);
        }

        /// <summary>
        /// Declared with new rather than override, so calls made through a List&lt;FilterSpec&gt;
        /// reference reach the base Add and skip the field check.
        /// </summary>
        public new void Add(FilterSpec value)
        {
            if (Fields != null)
                if (FindField(value) == null)
                    throw new ApplicationException(String.Format("Field not found matching {0}", value));
            base.Add(value);
        }

        public override string ToString()
        {
            // An empty list yields an empty string rather than a bare where keyword.
            if (Count < 1)
                return string.Empty;
            return "where " + CollectionUtils.Join(this, " and ");
        }
    }
}
