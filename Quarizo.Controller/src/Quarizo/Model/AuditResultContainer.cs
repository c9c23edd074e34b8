/*
 * A virtualized container of audit results, serialized under the "auditresults" element. Its
 * display name is the settable "name" attribute, which defaults to "Results", and its MIME type
 * comes from ResultSet's data format.
 */
using System.Xml.Serialization;
using System.Xml;

namespace Quarizo.Model
{
	[XmlRoot("auditresults")]
	public class AuditResultContainer : VirtualizedResourceContainer<AuditResult>
	{
        string name = "Results";

		public AuditResultContainer()
		{
			MimeType = DataFormat.GetMimeType(typeof(ResultSet));
		}

		public override string DisplayName
		{
			get
			{
				return name;
			}
		}
        [XmlAttribute("name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
	}
}
