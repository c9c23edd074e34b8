using System.Xml.Serialization;

namespace Quarizo.Model
{
	// Represents an svc resource from the Apollo system.
	[XmlRoot("services")] 
	public class ServiceCatalog
	{
        /// <summary>
        /// Each entry is read from the matching child element of the "services" root; a missing
        /// element leaves it null.
        /// </summary>
        private Identity workspaces;
        /// <summary>
        /// Workspaces identity from the service.
        /// </summary>
        [XmlElement("workspaces")]
        public Identity Workspaces
        {
            get { return workspaces; }
            set { workspaces = value; }
        }

        private Identity administration;
        /// <summary>
        /// Administration identity from the service.
        /// </summary>
        [XmlElement("admin")]
        public Identity Administration
        {
            get { return administration; }
            set { administration = value; }
        }

        /// <summary>
        /// Bound to the "reset" element of the catalog.
        /// </summary>
        private Identity reset;
        /// <summary>
        /// Gets or sets the reset.
        /// </summary>
        /// <value>The reset.</value>
        [XmlElement("reset")]
        public Identity Reset
        {
            get { return reset; }
            set { reset = value; }
        }
	}
}
