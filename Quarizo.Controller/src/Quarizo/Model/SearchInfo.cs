using System;
using System.Xml.Serialization;

namespace Quarizo.Model
{
	public class SearchInfo : Identity
	{
		public SearchInfo() { }

		private String termsAddress = null;
		/// <summary>
		/// Serialized as the "searchterms" attribute, not as an element.
		/// </summary>
		[XmlAttribute("searchterms")]
		public String TermsAddress
		{
			get { return termsAddress; }
			set{ termsAddress = value; }
		}
	}
}
