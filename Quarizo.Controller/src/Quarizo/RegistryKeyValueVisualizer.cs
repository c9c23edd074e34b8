using System;
using System.ComponentModel;
using System.Text;
using System.Globalization;

namespace Quarizo
{
    public class RegistryKeyValueVisualizer : StringConverter
    {
        /// <summary>
        /// Encoding.Default is the system ANSI code page, so the same bytes can show as different
        /// text on different machines.
        /// </summary>
        private Encoding encoding = Encoding.Default;
        private bool forceHex = false;
        private static Hex hex = Hex.Default;

        public Encoding Encoding
        {
            get { return this.encoding; }
            set { this.encoding = value; }
        }

        public bool ForceHex
        {
            get { return this.forceHex; }
            set { this.forceHex = value; }
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context and culture information.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> in which the conversion occurs.</param>
        /// <param name="culture">The culture into which the value object is converted.</param>
        /// <param name="value">An <see cref="T:System.Object"></see> that represents the value object to convert.</param>
        /// <param name="destinationType">The type to which the value object is attempted to be converted.</param>
        /// <returns>
        /// An <see cref="T:System.Object"></see> that represents the converted value.
        /// </returns>
        /// <exception cref="T:System.InvalidCastException">The value object could not be cast to the type of this converter.</exception>
        /// <exception cref="T:System.NotSupportedException">The conversion cannot be performed. for example, the value object type does not have a public TypeConverter attribute.</exception>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            byte[] data = value as byte[];
            if (null != data)
            {
                if (this.forceHex)
                {
                    // When ForceHex is set, the whole byte array is shown as hex, whatever the
                    // encoding.
                    return hex.GetHex(data, 0, data.Length);
                }
                return this.encoding.GetString(data);
            }
            // Values that are not byte arrays, null among them, fall back to the ordinary string
            // conversion.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
