/*
 * Attaches a configuration section name to a type and reads it back by reflection, returning null
 * when the type carries none.
 */
using System;

namespace Quarizo {
	public class ConfigurationSectionNameAttribute : Attribute {
		public string Name;

		public ConfigurationSectionNameAttribute(string name) {
			Name = name;
		}

		public static string FromType(Type t) {
			// Passing true also finds the attribute when it is declared on a base class.
			object[] attr = t.GetCustomAttributes(typeof(ConfigurationSectionNameAttribute), true);
			if (attr.Length < 1) {
				return null;
			}

			ConfigurationSectionNameAttribute a = attr[0] as ConfigurationSectionNameAttribute;
			if (a == null) {
				return null;
			}

			return a.Name;
		}
	}
}
