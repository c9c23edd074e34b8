using System.Xml.Serialization;
using System.Xml.Schema;

using Quarizo.Apollo;

namespace Quarizo.Apollo
{
	/// <summary>
	/// A typed item list. It's significant to note that this class doesn't derive from
	/// ItemBase, but from XmlList so any typed XML serialized class can be serialized as
	/// part of the item list.
	/// </summary>
    [XmlRoot("itemList")]
	public class ItemList<Titem> : XmlList<Titem>, IItemList where Titem: ItemBase
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to recreate the list when reading.
		/// The item serializer is built for Titem itself, once per list.
		/// </summary>
		public ItemList(): base(new XmlSerializer(typeof(Titem)))
		{}

		/// <summary>
		/// Gets or sets the item schema location.
		/// </summary>
		[XmlAttribute("itemSchemaLocation")]
		public string ItemSchemaLocation { get; set; }
		/// <summary>
		/// Gets or sets the generator.
		/// </summary>
		[XmlAttribute("generator")]
		public string Generator { get; set; }
		/// <summary>
		/// Gets or sets the generator version.
		/// </summary>
		[XmlAttribute("generatorVersion")]
		public string GeneratorVersion { get; set; }
	}
}
