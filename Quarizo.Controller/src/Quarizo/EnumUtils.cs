/*
 * Converts enum values to their XML names and parses separated lists of enum names back into
 * values. Both generic overloads funnel into the Type-based one, and all three are iterators, so
 * nothing is split or parsed until the result is enumerated.
 */
using System;
using System.Collections; 
using System.Collections.Generic; 
using System.Reflection;
using System.Xml.Serialization; 

namespace Quarizo
{
    public class EnumUtils
	{
		public static String GetXmlValue(Enum e) {
			Type enumType = e.GetType();
			// A combined flags value formats as "A, B", which names no field, so GetField returns
			// null and the formatted text is returned unchanged.
			FieldInfo enumField = enumType.GetField(e.ToString("G"));
			if (enumField != null) {
				XmlEnumAttribute xmlEnum = AttributeUtils.GetAttribute<XmlEnumAttribute>(enumField); 
				if (xmlEnum != null)
					return xmlEnum.Name;
			}
			return e.ToString("G");
		}


		public static IEnumerable<Tenum> EnumEnumValues<Tenum>(String enumString)
		{
			return EnumEnumValues<Tenum>(enumString, ',');
		}

		public static IEnumerable<Tenum> EnumEnumValues<Tenum>
		(String enumString, char separator)
		{
			foreach(Object thing in EnumEnumValues(typeof(Tenum), enumString, separator))
				yield return (Tenum) thing;
		}

		public static IEnumerable<Object> EnumEnumValues(
			Type enumType, String enumString, char separator)
		{
			if(String.IsNullOrEmpty(enumString))
				yield break;

			String[] strings = enumString.Split(separator);
			// An empty part, as in "A,,B", reaches Enum.Parse as an empty string and throws while
			// iterating.
			foreach(String str in strings)
				yield return Enum.Parse(enumType, str.Trim());
		}
	}
}
