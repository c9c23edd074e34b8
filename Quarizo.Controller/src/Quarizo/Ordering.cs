using System.ComponentModel.Design;
using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Set of constants defining the two ordering modes along <see cref="FieldInfo"/> instances.
    /// </summary>
    public enum Ordering
    {
        /// <summary>
        /// Denotes the default comparison mode.
        /// </summary>
        [XmlEnum("asc")]
        [HeaderEnum("asc")]
        [HeaderEnum(IsDefault = true)]
        Ascending = 0,
        /// <summary>
        /// Denotes the reverse comparison mode.
        /// </summary>
        [HeaderEnum("DESC")]
        [HeaderEnum("desc")]
        [XmlEnum("desc")]
        Descending,
    }
}
