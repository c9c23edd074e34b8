using System;
using System.Xml.Serialization;

namespace Quarizo
{
	/// <summary>
	/// Declares a data format that is specified as a XSD schema file.
	/// </summary>
	/// <remarks>
	/// The XSD schema file must be named the following way:
	///		/namespace[.major][.minor[.revision]].xsd
	///		/data/SomeCategory/namespace[.major][.minor[.revision]].xsd
	///		
	/// Annotation attributes must appear on an assembly within the
	/// same path.
	/// </remarks>
	public class XsdDataFormatAttribute : DataFormatAttribute
	{
		/// <summary>
		/// Gets or sets the name of the XSD schema. This is the 'schema' switch value
		/// being passed to xsd.exe; this value is also used to compute the name of the
		/// output classes and/or datasets.
		/// </summary>
		public string SchemaName { get; set; }

		/// <summary>
		/// Gets the base schema file.
		/// </summary>
		public string SchemaBase { get; set; }

		/// <summary>
		/// The {0} slot receives the container name, so "Foo" yields "document.Foo".
		/// </summary>
		public const string DocumentSubTypeFormat = "document.{0}";
		private string containerName;

		/// <summary>
		/// Gets or sets the container name to use for serialization.
		/// </summary>
		/// <remarks>
		/// In addition to setting the container name, also set the
		/// vendor-scoped sub-type.
		/// </remarks>
		public string ContainerName
		{
			get
			{
				return containerName;
			}
			set
			{
				containerName = value;
				// Every assignment recomputes VendorScopedSubType from the new name, replacing any
				// value set earlier. A null name gives "document.".
				VendorScopedSubType = String.Format(DocumentSubTypeFormat, ContainerName);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is a single record format.
		/// GUIs are supposed to interpret single record as a single editing window, not generating
		/// a list control.
		/// </summary>
		public bool IsSingleRecord { get; set; }

		/// <summary>
		/// Initializes a new instance of the XsdDataFormatAttribute with the
		/// file prefix and xsd schema base.
		/// </summary>
		/// <param name="schemaBase">The xsd schema base.</param>
		/// <param name="defaultFilePrefix">The file prefix.</param>
		public XsdDataFormatAttribute(string schemaBase, string defaultFilePrefix) : base(defaultFilePrefix)
		{
			SchemaBase = schemaBase;
			DefaultFilePrefix = defaultFilePrefix;
		}
	}
}
