using System;
using System.Reflection;
using System.IO;

namespace Quarizo
{
	/// <summary>
	/// Provides utilities to work with .NET assemblies.
	/// </summary>
	public class AssemblyUtils
	{
		/// <summary>
		/// Gets the default assembly to use for information.
		/// </summary>
		/// <returns>the default assembly.</returns>
		public static Assembly GetDefaultAssembly()
		{
			// GetEntryAssembly returns null when the process was not started from a managed
			// executable, for example under COM hosting.
			Assembly assembly = Assembly.GetEntryAssembly();
			if (assembly == null)
			{
				// This reports the caller of this method. When reached through the other methods
				// of this class, that caller is this library's own assembly.
				assembly = Assembly.GetCallingAssembly();
			}
			if (assembly == null)
			{
				assembly = Assembly.GetExecutingAssembly();
			}
			return assembly;
		}

		/// <summary>
		/// Gets the name of the excutable file with extension.
		/// </summary>
		public static string GetExecutableName()
		{
			Assembly a = GetDefaultAssembly();
			return Path.GetFileName(a.Location);
		}

		/// <summary>
		/// Gets the configuration of the assembly.
		/// </summary>
		public static string GetAssemblyConfiguration()
		{
			Assembly a = GetDefaultAssembly();
			string config = Quarizo.AssemblyUtils.GetAssemblyAttributePropertyValue(a, typeof(AssemblyConfigurationAttribute), "Configuration");
			return config;
		}

		/// <summary>
		/// Gets the version of the assembly as a displayable .NET 2.0-like string.
		/// </summary>
		public static string GetDisplayableAssemblyVersion()
		{
			Assembly a = GetDefaultAssembly();
			object[] attrs = a.GetCustomAttributes(false);

			// .NET 2
			string infver = GetAssemblyInformationalVersion();
			// The order of preference is the informational version string, then the assembly
			// version, then the file version.
			if (infver != null)
				return infver;

			// .NET 1
			Version assemblyVersion = GetAssemblyVersion();
			if (assemblyVersion != null)
				return assemblyVersion.ToString();

			// Just in case, .NET something
			Version filever = GetAssemblyFileVersion();
			if (filever != null)
				return filever.ToString();

			return null;
		}

		/// <summary>
		/// Gets the informational revision of the assembly.
		/// </summary>
		public static string GetAssemblyInformationalVersion()
		{
			Assembly a = GetDefaultAssembly();
			string config = Quarizo.AssemblyUtils.GetAssemblyAttributePropertyValue(a, typeof(AssemblyInformationalVersionAttribute), "InformationalVersion");
			return config;
		}

		/// <summary>
		/// Gets the version of the assembly.
		/// </summary>
		public static Version GetAssemblyVersion()
		{
			Assembly a = GetDefaultAssembly();
			AssemblyName name = a.GetName();
			return name.Version;
		}

		/// <summary>
		/// Gets the version of the assembly file.
		/// </summary>
		public static Version GetAssemblyFileVersion()
		{
			Assembly a = GetDefaultAssembly();
			string str = Quarizo.AssemblyUtils.GetAssemblyAttributePropertyValue(a, typeof(AssemblyFileVersionAttribute), "Version");
			if (String.IsNullOrEmpty(str))
				return null;
			return new Version(str);
		}

		/// <summary>
		/// Gets the application's current directory.
		/// </summary>
		public static string GetApplicationDir()
		{
			return GetApplicationDir(false);
		}

		/// <summary>
		/// Gets the application's current directory.
		/// </summary>
		/// <param name="useCodebaseLocation">
		/// If true, look for location in codebase version. For COM invokation
		/// Location doesn't work, but CodeBase does.
		/// </param>
		/// <returns>The app directory.</returns>
		public static string GetApplicationDir(bool useCodebaseLocation)
		{
			Assembly assembly = GetDefaultAssembly();
			if (assembly == null)
				assembly = Assembly.GetExecutingAssembly();
			string path = null;
			if (useCodebaseLocation)
			{
				// CodeBase is a URI string, so it is converted to a local file system path before
				// the directory is derived.
				path = System.IO.Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
			}
			else
			{
				path = System.IO.Path.GetDirectoryName(assembly.Location);
			}
			return path;
		}

		/// <summary>
		/// Gets all values for an assembly attribute property.
		/// </summary>
		/// <param name="a">The assembly for which the property values are to be retrieved.</param>
		/// <param name="attributeType">The attribute type whose property is to be retrieved.</param>
		/// <param name="propertyName">The name of the property whose value is to be retrieved.</param>
		/// <returns>The retrieved values.</returns>
		public static string[] GetAssemblyAttributePropertyValues(Assembly a, Type attributeType, string propertyName)
		{
			// Get all the information from the assembly.
			object[] attributes = a.GetCustomAttributes(attributeType, true);
			string[] values = new string[attributes.Length];
			PropertyInfo attrPI = attributeType.GetProperty(propertyName);
			// A property name that does not exist gives the same empty result as a missing
			// attribute.
			if (attrPI == null)
			{
				return new string[0];
			}
			for (int i = 0; i < attributes.Length; i++)
				values[i] = Convert.ToString(attrPI.GetValue(attributes[i], null));
			return values;
		}

		/// <summary>
		/// Gets all values for an assembly attribute property.
		/// </summary>
		/// <param name="attributeType">The attribute type whose property is to be retrieved.</param>
		/// <param name="propertyName">The name of the property whose value is to be retrieved.</param>
		/// <returns>The retrieved values.</returns>
		public static string[] GetAssemblyAttributePropertyValues(Type attributeType, string propertyName)
		{
			Assembly a = GetDefaultAssembly();
			return GetAssemblyAttributePropertyValues(a, attributeType, propertyName);
		}

		/// <summary>
		/// Gets the first value of an assembly attribute property.
		/// </summary>
		/// <param name="a">The assembly for which the property value is to be retrieved.</param>
		/// <param name="attributeType">The attribute type whose property is to be retrieved.</param>
		/// <param name="propertyName">The name of the property whose value is to be retrieved.</param>
		/// <returns>The retrieved value.</returns>
		public static string GetAssemblyAttributePropertyValue(Assembly a, Type attributeType, string propertyName)
		{
			string[] values = GetAssemblyAttributePropertyValues(a, attributeType, propertyName);
			if (values.Length == 0)
				return null;
			// When several attributes are present, only the first one returned by
			// GetCustomAttributes is used.
			return values[0];
		}

		/// <summary>
		/// Gets the first value of an assembly attribute property.
		/// </summary>
		/// <param name="attributeType">The attribute type whose property is to be retrieved.</param>
		/// <param name="propertyName">The name of the property whose value is to be retrieved.</param>
		/// <returns>The retrieved value.</returns>
		public static string GetAssemblyAttributePropertyValue(Type attributeType, string propertyName)
		{
			string[] values = GetAssemblyAttributePropertyValues(attributeType, propertyName);
			if (values.Length == 0)
				return null;
			return values[0];
		}
	}
}
