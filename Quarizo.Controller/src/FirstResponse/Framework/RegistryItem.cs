/*
 * Holds one registry entry as a key path, a type name and a raw value. XsdDataFormat maps it to
 * the w32registry type of the given schema, with items placed in a RegistryList container.
 */
using System;
using Quarizo;

namespace FirstResponse.Framework
{
    [XsdDataFormat("http://www.vendor.example/schemas/mfr/", "w32registry", ContainerName = "RegistryList")]
    public class RegistryItem : EntityBase
    {
        private String regKey;
        /// <summary>
        /// ReadOnly only affects property-grid editing; the setter is public, so code and
        /// deserialization can still assign the key.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public virtual String key
        {
            get { return regKey; }
            set { regKey = value; }
        }

        private String regType;
        [System.ComponentModel.ReadOnly(true)]
        public virtual String type
        {
            get { return regType; }
            set { regType = value; }
        }

        /// <summary>
        /// The value is kept as raw bytes, and no decoding happens in this class.
        /// </summary>
        private byte[] regValue;
        public virtual byte[] keyValue
        {
            get { return regValue; }
            set { regValue = value; }
        }
    }
}
