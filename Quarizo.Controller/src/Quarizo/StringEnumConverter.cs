/*
 * Maps enum members to text and back, using the HeaderEnum attributes on each member. The
 * constructor reflects over TEnum once and builds two dictionaries, so later lookups are plain
 * dictionary reads. Text-to-member accepts every attribute's text, plus an empty-string key for a
 * member marked IsDefault. Member-to-text keeps just one text per member.
 */
using System;
using System.Collections.Generic;

using System.Reflection;

namespace Quarizo
{
    public class StringEnumConverter<TEnum>
    {
        private Dictionary<string, TEnum> enumForString;
        private Dictionary<TEnum, string> stringForEnum;

		public StringEnumConverter()
		{
			enumForString = GetStringEnumMap(typeof(TEnum));
			stringForEnum = GetEnumStringMap(typeof(TEnum));
		}

		private Dictionary<TEnum, string> GetEnumStringMap(Type t)
		{
			Dictionary<TEnum, string> result = new Dictionary<TEnum, string>();
			// GetFields returns the public fields. The FieldType check below keeps only the
			// members whose type is TEnum itself.
			foreach (FieldInfo field in t.GetFields())
			{
				HeaderEnumAttribute[] attrs = (HeaderEnumAttribute[])Attribute.GetCustomAttributes(field, typeof(HeaderEnumAttribute));
				if ((attrs != null) && (attrs.Length > 0))
				{
					if (field.FieldType == t)
					{
						// For a static field the object passed to GetValue is ignored, so passing
						// the Type works.
						object val = field.GetValue(t);

                        List<HeaderEnumAttribute> list = new List<HeaderEnumAttribute>(attrs);
                        // A text marked IsPreferred wins. For example, a member with texts "a" and
                        // "b", where "b" is preferred, maps to "b".
                        HeaderEnumAttribute first = list.Find(delegate(HeaderEnumAttribute thisHea) { return thisHea.IsPreferred; });
                        if (first != null)
                        {
                            result[(TEnum)val] = first.EnumText;
                        }
                        else
                        {
                            // With no preferred text, each attribute overwrites the last, so the
                            // text of the last attribute returned wins.
                            foreach (HeaderEnumAttribute attr in attrs)
                            {
                                if (attr != null)
                                    result[(TEnum)val] = attr.EnumText;
                            }
                        }
					}
				}
			}

			return result;
		}

		private Dictionary<string, TEnum> GetStringEnumMap(Type t)
		{
			Dictionary<string, TEnum> result = new Dictionary<string, TEnum>();
			foreach (FieldInfo field in t.GetFields())
			{
				HeaderEnumAttribute[] attrs = (HeaderEnumAttribute[])Attribute.GetCustomAttributes(field, typeof(HeaderEnumAttribute));
				if (attrs != null)
				{
                    foreach (HeaderEnumAttribute attr in attrs)
                    {
                        if (attr != null)
                        {
                            object val = field.GetValue(t);
                            // The IsDefault member is stored under the empty string, which is the
                            // key StringToEnum looks up for null input.
                            if (attr.IsDefault)
                                result[string.Empty] = (TEnum)val;

                            // A duplicate text on two members resolves to whichever member is read
                            // later.
                            if (attr.EnumText != null)
                                result[attr.EnumText] = (TEnum)val;
                        }
                    }
				}

			}

			return result;
		}

		public TEnum StringToEnum(string s)
		{
			// Null becomes the empty string, so it resolves to the IsDefault member.
			if (s == null)
				s = string.Empty;

			try
			{
				return enumForString[s];
			}
			catch (KeyNotFoundException ex)
			{
				// Records the missing key on the exception, then rethrows it with its original
				// stack.
				ex.Data["key"] = s;
				throw;
			}
		}

		public string EnumToString(TEnum e)
		{
			// Throws KeyNotFoundException for a member that has no text, with no key recorded.
			return stringForEnum[e];
		}
	}
}
