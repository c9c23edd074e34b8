/*
 * Turns a ulong into lowercase hexadecimal text with a "0x" prefix for display, so 255 becomes
 * "0xff"; conversion back from text is refused.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Quarizo {
	public class HexConverter : TypeConverter {
		
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			    // Only string targets are claimed here; other types defer to the base converter.
			    if (destinationType == typeof(string)) {
			        return true;
			    }
			    return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			
				ulong? intValue = value as ulong?;
				if (!intValue.HasValue || !intValue.HasValue)
					intValue = (ulong)value;

				if (intValue.HasValue)
					return string.Format("0x{0:x}", intValue.Value);

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			// Returning false tells callers that text cannot be converted back, matching
			// ConvertFrom, which always throws.
			return false;
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			throw new System.NotImplementedException("ConvertFrom not supported");
		}

	}
}
