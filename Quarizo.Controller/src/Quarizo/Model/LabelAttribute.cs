/*
 * A named resource attribute serialized as "Label", carrying display nouns and image keys for its
 * plain, reference, dirty and dirty-reference contexts.
 */
using System;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace Quarizo.Model
{
	[XmlType( "Label" )]
	[DataFormat( VendorScopedSubType="label" )]
	[Display( SingularNoun="label", ImageKey="tag" )]
	[Display( Context="dirtyreference", SingularNoun = "Attribute (shortcut, needs refreshing)", ImageKey = "attrib-dirtyref" )]
	[Display( Context="dirty", SingularNoun = "Attribute (needs refreshing)", ImageKey = "attrib-dirty" )]
	[Display( Context="reference", SingularNoun = "Attribute (shortcut)", ImageKey = "attrib-ref" )]
	[Serializable]
	public class LabelAttribute : ResourceAttribute
	{
		public LabelAttribute()
		{
		}

		/// <summary>
		/// Sets only Name; everything else is left as the base constructor sets it.
		/// </summary>
		public LabelAttribute( String dn )
		{
			Name = dn;
		}
	}

}
