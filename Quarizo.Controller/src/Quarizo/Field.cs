/*
 * Describes a named field whose type arrives either as a CLR Type or as an XML Schema type name,
 * with both name and type written as XML attributes; FieldList adds lookup by name.
 */
using System; 
using Quarizo.Web; 
using System.Xml.Serialization;
using System.Collections.Generic; 

namespace Quarizo
{
	#region CONTAINER - Field
	[HeaderField]
	[XmlRoot("field", Namespace="mir")]
	public class Field
	{
		public Field() { }
		public Field(String name, Type type)
		{
			this.name = name;
			this.type = type;
		}

		private String name;
		[HeaderFieldText]
		[XmlAttribute("name")]
		public String Name {
			get
			{
				return this.name;
			}

			set
			{
				this.name = value;
			}
		}

		private Type type;
		[XmlIgnore]
		public Type Type
		{
			get
			{
				// Type is resolved from XsType on first read and cached, so a later change to
				// XsType no longer alters it.
				if((this.type == null) && 
					(this.xsType != null))
					this.type = DataFormat.GetTypeFromXsType(this.XsType);
				return this.type;
			}

			set
			{
				this.type = value;
			}
		}


		private String xsType;
		[HeaderFieldParam("type")]
		[XmlAttribute("type")]
		public String XsType
		{
			get
			{
				return this.xsType;
			}

			set
			{
				this.xsType = value;
			}
		}

		public override String ToString()
		{
			return String.Format("{0} ({1})", this.Name, this.Type);
		}
	}
	#endregion
	#region CONTAINER - FieldList
	[XmlRoot("fields", Namespace="mir")]
	public class FieldList : List<Field>
	{
		public Quarizo.Field this[String name] {
			get
			{
				// Returns the first field whose name matches exactly, or null when none does.
				return this.Find(delegate(Quarizo.Field f)
									{
										return f.Name == name;
									});
			}
		}
	}
	#endregion
}
