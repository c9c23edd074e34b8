/*
 * Holds CustomType entries as a list and can build them from plain type strings.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo
{
    [Serializable]
    public class CustomTypeList : List<CustomType>
    {
        public CustomTypeList()
        {
        }

        public CustomTypeList(IEnumerable<CustomType> collection)
            : base(collection)
        {
        }

        /// <summary>
        /// Lazily yields one CustomType per string, kept as its TypeString; no type is loaded until
        /// an item's Type is read.
        /// </summary>
        public static IEnumerable<CustomType> FromTypeStrings(IEnumerable<string> types) {
            foreach (string type in types) {
                CustomType ct = new CustomType(type);
                yield return ct;
            }
        }

    }

}
