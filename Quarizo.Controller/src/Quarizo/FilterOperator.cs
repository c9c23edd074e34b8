using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Indicates the operator type encoding per the atom:filter element in the feed.
    /// </summary>
    public enum FilterOperator
    {
        /// <summary>
        /// Tests for equality.
        /// </summary>
        /// <remarks>Use when supplying a single literal.</remarks>
        [XmlEnum("=")]
        [HeaderEnum("=")]
        Equal,

        /// <summary>
        /// Tests for less than.
        /// </summary>
        /// <remarks>Use when supplying a single literal.</remarks>
        [XmlEnum("<")]
        [HeaderEnum("<", IsPreferred = true)]
        LessThan,

        /// <summary>
        /// Tests for greater than.
        /// </summary>
        /// <remarks>Use when supplying a single literal.</remarks>
        [XmlEnum(">")]
        [HeaderEnum(">", IsPreferred = true)]
        GreaterThan,

        /// <summary>
        /// Tests for less than or equal.
        /// </summary>
        /// <remarks>Use when supplying a single literal.</remarks>
        [XmlEnum("<=")]
        [HeaderEnum("<=", IsPreferred = true)]
        LessThanOrEqual,

        /// <summary>
        /// Tests for greater than or equal.
        /// </summary>
        /// <remarks>Use when supplying a single literal.</remarks>
        [XmlEnum(">=")]
        [HeaderEnum(">=", IsPreferred = true)]
        GreaterThanOrEqual,

        /// <summary>
        /// Tests for string starting with.
        /// </summary>
        /// <remarks>Use when supplying a single literal string.</remarks>
        [XmlEnum("starts_with")]
        [HeaderEnum("startswith")]
        StartsWith,

        /// <summary>
        /// Tests for string ending with.
        /// </summary>
        /// <remarks>Use when supplying a single literal string.</remarks>
        [XmlEnum("ends_with")]
        [HeaderEnum("endswith")]
        EndsWith,

        /// <summary>
        /// Tests for a string matching a pattern.
        /// </summary>
        [XmlEnum("like")]
        [HeaderEnum("like")]
        Like,

        /// <summary>
        /// Tests for value being within a given range.
        /// </summary>
        /// <remarks>Use when supplying a two literals.</remarks>
        [XmlEnum("is_between")]
        [HeaderEnum("between")]
        Between,

        /// <summary>
        /// Tests for value within set.
        /// </summary>
        [XmlEnum("in_set")]
        [HeaderEnum("in_")]
        In,

        /// <summary>
        /// Tests for a null value.
        /// </summary>
        [XmlEnum("isnull")]
        [HeaderEnum("isnull")]
        IsNull,
    }
}
