/*
 * Defines the XML-serializable records for registry results: a hive entry with a name and key
 * path, and a registry entry that carries key and value metadata, text values and raw value bytes.
 * Each public property maps to one XML element through XmlElement and carries ReadOnly and Display
 * metadata. Two nested StringConverter subclasses turn data into display strings: one joins a
 * collection with a delimiter and the other turns a byte array into a string through Hex.
 * TextValueList.ToString gets its converter from TypeDescriptor, so its output depends on the
 * TypeConverter attribute placed on that class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using Quarizo;

namespace Quarizo.Apollo
{
    /// <summary>
    /// Serialized under the root element HiveItem, with HiveName written as element "Name" and
    /// HiveKey as element "Path".
    /// </summary>
    [XmlRoot("HiveItem")]
    [XsdDataFormatAttribute("http://schemas.quarizo.com/2010/09/", "mir.w32hivelist", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class RegistryHiveItem : ItemBase
    {
        string hiveName;
        string hiveKey;
        [XmlElement("Name"), Display(SingularNoun = "Hive Name"), ReadOnly(true)]
        public string HiveName { get { return hiveName; } set { hiveName = value; } }
        [XmlElement("Path"), Display(SingularNoun = "Hive Key"), ReadOnly(true)]
        public string HiveKey { get { return hiveKey; } set { hiveKey = value; } }
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public RegistryHiveItem() { }
    }

    [XmlRoot("RegistryItem")]
    [XsdDataFormatAttribute("http://schemas.quarizo.com/2010/09/", "mir.w32registry", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class RegistryItem : ItemBase
    {
        /// <summary>
        /// Members take the values 0 through 13 in declaration order (REG_NONE = 0, REG_KEY = 13),
        /// so REG_NONE is the default for a new item, and XmlSerializer writes them by name.
        /// </summary>
        public enum RegistryTypes { REG_NONE, REG_SZ, REG_EXPAND_SZ, REG_BINARY, REG_DWORD, REG_DWORD_BIG_ENDIAN, REG_LINK, REG_MULTI_SZ, REG_RESOURCE_LIST, REG_FULL_RESOURCE_DESCRIPTOR, REG_RESOURCE_REQUIREMENTS_LIST, REG_QWORD, REG_INVALID_TYPE, REG_KEY }
        string path;
        RegistryTypes type;
        DateTime? modified;
        int? numSubKeys;
        int? numValues;
        string hive;
        string keypath;
        string username;
        string valuename;
        RegistryItem.TextValueList textValues;
        long? reportedLength;
        byte[] val;

        /// <summary>
        /// IsNullable = false makes XmlSerializer leave out the Path element when the value is null
        /// rather than write a nil element.
        /// </summary>
        [ReadOnly(true), XmlElement("Path", IsNullable = false)]
        public string Path { get { return path; } set { path = value; } }
        [XmlElement("Type"), ReadOnly(true), Display(SingularNoun = "Type")]
        public RegistryTypes Type { get { return type; } set { type = value; } }
        [XmlElement("Modified"), ReadOnly(true), Display(SingularNoun = "Modified")]
        public DateTime? Modified { get { return modified; } set { modified = value; } }
        [ReadOnly(true), Display(SingularNoun = "Number of Sub Keys"), XmlElement("NumSubKeys")]
        public int? NumSubKey { get { return numSubKeys; } set { numSubKeys = value; } }
        [XmlElement("NumValues"), ReadOnly(true), Display(SingularNoun = "Number of Values")]
        public int? NumValues { get { return numValues; } set { numValues = value; } }
        [XmlElement("Hive"), Display(SingularNoun = "Hive"), ReadOnly(true)]
        public string Hive { get { return hive; } set { hive = value; } }
        [XmlElement("KeyPath"), ReadOnly(true), Display(SingularNoun = "Key Path")]
        public string KeyPath { get { return keypath; } set { keypath = value; } }
        [XmlElement("Username"), ReadOnly(true), Display(SingularNoun = "Username")]
        public string Username { get { return username; } set { username = value; } }
        [ReadOnly(true), Display(SingularNoun = "Value Name"), XmlElement("ValueName")]
        public string ValueName { get { return valuename; } set { valuename = value; } }

        /// <summary>
        /// Only handles a conversion from an ICollection to string; any other value or target type
        /// goes to the StringConverter base.
        /// </summary>
        public class JoinCollectionStringConverter : StringConverter
        {
            /// <summary>
            /// Public and static, so a change applies to every conversion in the process; it
            /// defaults to Environment.NewLine.
            /// </summary>
            public static string Delimeter = Environment.NewLine;
            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return base.CanConvertTo(context, destinationType);
            }
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (value is System.Collections.ICollection && destinationType == typeof(string))
                {
                    System.Collections.ICollection values = value as System.Collections.ICollection;
                    return CollectionUtils.Join(values, Delimeter);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        /// <summary>
        /// TypeDescriptor.GetConverter in ToString finds this attribute, which sends ToString
        /// through JoinCollectionStringConverter.
        /// </summary>
        [TypeConverter(typeof(JoinCollectionStringConverter))]
        public class TextValueList : List<string> 
        {
            public TextValueList() : base() { }
            public TextValueList(IEnumerable<string> collection) : base(collection) { }
            public override string ToString()
            {
                // Without the converter lookup, ToString would return the List type name rather
                // than the joined entries.
                System.ComponentModel.TypeConverter converter = TypeDescriptor.GetConverter(this);
                return converter.ConvertToString(this);
            }
        }

        /// <summary>
        /// Because XmlElement is placed on a list, XmlSerializer writes each string as its own
        /// sibling Text element, with no wrapping element.
        /// </summary>
        [XmlElement("Text"), DisplayAttribute("Text Value", Type = typeof(string)), ReadOnly(true), Display(SingularNoun = "Text Values")]
        public TextValueList TextValues { get { return textValues; } set { textValues = value; } }
        /// <summary>
        /// Returns null when no list is set; ["a","b"] gives "a", a newline, then "b". This uses
        /// Environment.NewLine directly, not the converter's Delimeter.
        /// </summary>
        public string GetText()
        {
            if (TextValues == null)
                return null;
            return string.Join(Environment.NewLine, TextValues.ToArray());
        }
        /// <summary>
        /// Replaces the whole list. SetText() with no arguments gives an empty list, not null,
        /// while passing a null array makes the List constructor throw ArgumentNullException.
        /// </summary>
        public void SetText(params string[] text)
        {
            TextValues = new TextValueList(text);
        }

        [XmlElement("ReportedLengthInBytes"), ReadOnly(true), Display(SingularNoun = "Reported Length (in Bytes)")]
        public long? ReportedLength { get { return reportedLength; } set { reportedLength = value; } }

        /// <summary>
        /// Byte arrays going to string are passed to Hex.Default.GetHex with start 0 and MaxLength;
        /// other cases use the base conversion.
        /// </summary>
        public class RegistryValueStringConverter : StringConverter
        {
            /// <summary>
            /// Static and shared by every conversion.
            /// </summary>
            public static int MaxLength = 1024;
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string) && value != null && value is byte[])
                {
                    byte[] subvalue = (byte[])value;
                    return Hex.Default.GetHex(subvalue, 0, MaxLength);
                }
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
        /// <summary>
        /// XmlSerializer writes a byte[] as base64 text. The Display attributes hide the value both
        /// by default and in the grid context.
        /// </summary>
        [XmlElement("Value"), Display(SingularNoun = "Value", Hide = true), Display(Context = "grid", Hide = true), ReadOnly(true)]
        public byte[] Value { get => val; set => val = value; }
    }
}
