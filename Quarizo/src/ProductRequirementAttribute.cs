using System;
using System.Diagnostics;
using System.Text.RegularExpressions;


namespace Quarizo {
	/// <summary>
	/// Compile time attribute for specifying product requirements
	/// </summary>
	[DebuggerStepThrough]
	[AttributeUsage(AttributeTargets.All, AllowMultiple=true)]
	public class ProductRequirementAttribute : Attribute {
		
		public string RequirementExpression {
			get;
			set;
		}

		public ProductRequirementAttribute(string requirementExpression) {
			this.RequirementExpression = requirementExpression;
		}

		/// <summary>
		/// Asserts the that the current component supports the required version(s) specified in any ProductRequirements attributes.
		/// </summary>
		public static void AssertSupportsVersion(string componentName, Version version) {

			string[] expressions = AssemblyUtils.GetAssemblyAttributePropertyValues(typeof(ProductRequirementAttribute), "RequirementExpression");
            foreach (string requirementExpression in expressions) {
				
				// An empty or null expression ends the scan, so any expressions after it are not
				// checked.
				if (string.IsNullOrEmpty(requirementExpression))
					break;

				// ">=" and "<=" come before ">" and "<" so they match whole; a term whose version
				// has fewer than four parts does not match and is ignored.
				Match eachRequirement = Regex.Match(requirementExpression, @"(?<component>\w+)(?<op>==|\>=|\<=|\>|\<)(?<version>\d+\.\d+\.\d+\.\d+)");
				while (eachRequirement.Success) {

					string neededComponentName = eachRequirement.Groups["component"].Value;
					if (neededComponentName != componentName) {
						eachRequirement = eachRequirement.NextMatch();
						continue;
					}

					// Get the product version required
					string opString = eachRequirement.Groups["op"].Value;
					string requiredVersionString = eachRequirement.Groups["version"].Value;
					Version requiredVersion = new Version(requiredVersionString);

					bool isMatch = false;
					switch (opString) {
						case "==":
							isMatch = version == requiredVersion;
							break;
						case ">":
							isMatch = version > requiredVersion;
							break;
						case "<":
							isMatch = version < requiredVersion;
							break;
						case ">=":
							isMatch = version >= requiredVersion;
							break;
						case "<=":
							isMatch = version <= requiredVersion;
							break;
					}

					if (!isMatch) {
						// The message uses the title and file version read through AssemblyUtils,
						// while componentName is passed to the exception as a separate argument.
						string componentNameAttribute = AssemblyUtils.GetAssemblyAttributePropertyValue(typeof(System.Reflection.AssemblyTitleAttribute), "Title");
						string componentVersionString = AssemblyUtils.GetAssemblyAttributePropertyValue(typeof(System.Reflection.AssemblyFileVersionAttribute), "Version");
						throw new RequirementNotMetException(string.Format("{0} {1} requires a {2} version {3}{4}.", 
							componentNameAttribute,
							componentVersionString,
							neededComponentName,
							opString,
							requiredVersion),
							componentName
						);
					}

					// next match
					eachRequirement = eachRequirement.NextMatch();
				}
			}
		}

	}
}
