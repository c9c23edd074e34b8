using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.ComponentModel;

namespace Quarizo
{
	/// <summary>
	/// Returns property information for a given type.
	/// </summary>
	/// <remarks>
	/// For a given context, we iterate over the properties and read the value of each instance.
	/// <para>When comparing, we call a predicate test to see whether they should be included.
	/// For instance, <code>PropertyDifferences</code> includes only those properties that do not match, while <code>WriteProperties</code> includes all visible properties.
	/// </para>
	/// </remarks>
	public class DiagnosticUtils
	{
		/// <summary>
		/// This is the default test for differences, and it returns false when fewer than two
		/// values are given. The values are already formatted by GetVisibleProperties, so strings
		/// and class objects compare by their text, not by reference.
		/// </summary>
		static Predicate<object[]> mismatch = delegate(object[] vals)
		{
			if (vals.Length < 2)
				return false;
			object value1 = vals[0];
			object value2 = vals[1];
			bool bothNull = (value1 == null) && (value2 == null);
			// Two nulls count as equal. A null against a value counts as a difference in either
			// order.
			bool match = bothNull || ((value1 != null) && (value1.Equals(value2)));
			return !match;
		};

		/// <summary>
		/// Returns property differences as human-readable text.
		/// </summary>
		/// <remarks>Output format is <code>Name: {value1} {value2}</code></remarks>
		/// <returns>A description of the differences between the objects, or the empty string if there are no differences.</returns>
		public static string PropertyDifferences(object obj1, object obj2)
		{
			StringWriter writer = new StringWriter();
			// The name is left-aligned in 30 columns, and each value is right-aligned in 40 and
			// wrapped in literal braces. For example, "PID" is followed by 27 spaces, then ":\t{",
			// then the value padded to 40.
			WritePropertyDifferences(writer, obj1, obj2, "{0,-30}:\t{{{1,40}}}\t{{{2,40}}}", null);
			return writer.ToString();
		}
		
		/// <summary>
		/// Writes the differences between the objects to the given writer.
		/// </summary>
		public static void WritePropertyDifferences(TextWriter writer, Object obj1, Object obj2, string format, string context)
		{
			WritePropertiesComparison(writer, obj1, obj2, format, context, mismatch);
		}

		/// <summary>
		/// General code for writing out object comparison text based on a "match" callback.
		/// </summary>
		public static void WritePropertiesComparison(TextWriter writer, Object obj1, Object obj2, string format, string context, Predicate<object[]> match)
		{
			// Both objects must be non-null, because a GetType call on null throws
			// NullReferenceException before this check. With the same type and context, props2 is
			// expected to hold every name found in props1.
			if (obj1.GetType() != obj2.GetType())
				throw new ArgumentException("Objects must be of the same type");
			Dictionary<string, object> props1 = GetVisibleProperties(obj1, context);
			Dictionary<string, object> props2 = GetVisibleProperties(obj2, context);
			foreach (string name in props1.Keys) {
				object value1 = props1[name];
				object value2 = props2[name];
				if (match(new object[] { value1, value2 }))
					writer.WriteLine(string.Format(format, name, value1, value2));
			}
		}

		/// <summary>
		/// Returns the object properties as human-readable text.
		/// </summary>
		/// <remarks>Output format is <code>{0}{1}:{2}\n</code></remarks>
		/// <exception cref="ArgumentNullException">Thrown if obj is null.</exception>
		public static string Properties(object obj)
		{
			return Properties(obj, string.Empty, Environment.NewLine, null);
		}
		/// <summary>
		/// Returns the object properties as human-readable text.
		/// </summary>
		/// <remarks>Output format is <code>{0}{1}:{2}{3}</code></remarks>
		/// <exception cref="ArgumentNullException">Thrown if obj is null.</exception>
		public static string Properties(object obj, string prefix, string suffix, string context)
		{
			StringWriter writer = new StringWriter();
			WriteProperties(writer, obj, prefix, suffix, context);
			string properties = writer.ToString();
			return properties;
		}

		
		/// <summary>
		/// Writes the properties as human-readable text to the writer.
		/// </summary>
		/// <exception cref="ArgumentNullException">Thrown if obj is null.</exception>
		/// <exception cref="IOException">Thrown if the writer has an error</exception>
		public static void WriteProperties(TextWriter writer, object obj)
		{
			WriteProperties(writer, obj, string.Empty, Environment.NewLine, null);
		}

		/// <summary>
		/// Writes the properties as human-readable text.
		/// </summary>
		/// <exception cref="IOException">Thrown if the writer has an error</exception>
		public static void WriteProperties(TextWriter writer, object obj, string prefix, string suffix, string context)
		{
			WriteProperties(writer, obj, prefix, suffix, context, "{0}{1}:{2}{3}");
		}

		/// <summary>
		/// Writes the properties
		/// </summary>
		public static void WriteProperties(TextWriter writer, object obj, string prefix, string suffix, string context, string format)
		{
			Dictionary<string, object> infoDict = GetVisibleProperties(obj, context);
			foreach (string prop in infoDict.Keys)
			{
				object val = infoDict[prop];
				if (val is Exception) val = string.Format("{{{0} ({1})}}", ((Exception)val).Message, val.GetType().Name);
				writer.Write(string.Format(format, prefix, prop, val, suffix));
			}
		}

		/// <summary>
		/// Collects all the visible properties of a type.
		/// </summary>
		/// <returns>A dictionary mapping from property name to a string representation of that property's value.</returns>
		/// <exception cref="ArgumentNullException">Thrown if the object is null.</exception>
		public static Dictionary<string, object> GetVisibleProperties(object obj, string context)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			Dictionary<string, object> props = new Dictionary<string, object>();
			Type type = obj.GetType();
			foreach (PropertyInfo prop in type.GetProperties())
			{
				PropertyField field = new PropertyField(prop);
				if (!field.GetVisible(context))
					continue;
				if (!prop.CanRead)
					continue;
				object val = null;
				// A throwing getter does not stop the listing. The exception itself becomes the
				// value, and the class branch below turns it into text.
				try { val = prop.GetValue(obj, null); }
				catch (Exception x) { val = x; }
				// A char is quoted twice. The char x first becomes the string 'x', and the string
				// check below then wraps that in double quotes, giving "'x'".
				if (val is char) val = string.Format("'{0}'", val);
				if (val is string) val = string.Format("\"{0}\"", val);
				else if (val is DateTime || val is DateTime?) val = string.Format("{0:o}", val);
				else if (val != null && val.GetType().IsClass) val = string.Format("{{{0}}}", val);
				// Keys are display names, not property names. Two visible properties with the same
				// display name make Add throw ArgumentException.
				props.Add(field.DisplayName, val);
			}
			return props;
		}
	}
}
