using System.Xml.Serialization;
using System.ComponentModel;
using Quarizo.Apollo;

namespace Quarizo.Apollo
{
	/// <summary>
	/// Represents a hook or rootkit hook entry.
	/// </summary>
	[XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32kernel-rootkitdetection",
		ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
	public class HookItem :  ItemBase
	{
		#region Fields
		/// <summary>
		/// private field for the HookDescription attribute.
		/// </summary>
		private string description;
		/// <summary>
		/// Private field for the HookedFunction attribute.
		/// </summary>
		private string function;
		/// <summary>
		/// Private field for the HookedModule attribute.
		/// </summary>
		private string hookedModule;
		/// <summary>
		/// Private field for the HookingModule attribute.
		/// </summary>
		private string hookingModule;
		/// <summary>
		/// Private field for the DigitalSignatureHooking attribute.
		/// </summary>
		private PEInfo.DigitalSignatureInfo dsHooking;
		/// <summary>
		/// Private field for the DigitalSignatureHooked attribute.
		/// </summary>
		private PEInfo.DigitalSignatureInfo dsHooked;
		/// <summary>
		/// Private field for the VirtualAddress attribute.
		/// </summary>
		private ulong? virtAddress;

		#endregion Fields
		#region Methods
		/// <summary>
		/// Gets or sets the human readable description of the hookType.
		/// </summary>
		[ReadOnly(true)]
		[Display(SingularNoun = "Hook Description")]
		public string HookDescription
		{
			// With no XmlElement attribute, XmlSerializer names the element after the property.
			// Renaming this property or the next three changes the XML.
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Gets or sets the hooked function attribute.
		/// </summary>
		[ReadOnly(true)]
		[Display(SingularNoun = "Hooked Function")]
		public string HookedFunction
		{
			get { return function; }
			set { function = value; }
		}

		/// <summary>
		/// Gets or sets the module name that is hooked.
		/// </summary>
		[ReadOnly(true)]
		[Display(SingularNoun = "Hooked Module")]
		public string HookedModule
		{
			get { return hookedModule; }
			set { hookedModule = value; }
		}

		/// <summary>
		/// Gets or sets the module that does the hooking 
		/// </summary>
		[ReadOnly(true)]
		[Display(SingularNoun = "Hooking Module")]
		public string HookingModule
		{
			get { return hookingModule; }
			set { hookingModule = value; }
		}

		/// <summary>
		/// Gets or sets the digital signature hooking structure.
		/// </summary>
		/// <value>DigitalSignatureInfo</value>
		[Display(SingularNoun = "Digital Signature Hooking", Hide = true)]
		[XmlElement("DigitalSignatureHooking")]
		public PEInfo.DigitalSignatureInfo DigitalSignatureHooking
		{
			// The element name is set explicitly, so renaming this property or the next one leaves
			// the XML unchanged.
			get { return dsHooking; }
			set { dsHooking = value; }
		}

		/// <summary>
		/// Gets or sets the digital signature hooked structure
		/// </summary>
		/// <value>DigitalSignatureInfo</value>
		[Display(SingularNoun = "Digital Signature Hooking", Hide = true)]
		[XmlElement("DigitalSignatureHooked")]
		public PEInfo.DigitalSignatureInfo DigitalSignatureHooked
		{
			get { return dsHooked; }
			set { dsHooked = value; }
		}

		/// <summary>
		/// Gets or sets the virtual address of the hook.
		/// </summary>
		[System.ComponentModel.Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
		[System.ComponentModel.TypeConverter(typeof(Quarizo.HexConverter))]
		[System.ComponentModel.ReadOnly(true)]
		[Display(SingularNoun = "Hooking Address")]
		public ulong? HookingAddress
		{
			// This property has no XmlElement, so its element is named "HookingAddress" after the
			// property, not the field. The editor is named by an assembly-qualified string that is
			// resolved only at run time, so renaming that type breaks without a compile error.
			get { return virtAddress; }
			set { virtAddress = value; }
		}
		#endregion Methods
	}
}
