/*
 * Models one TIP analysis result as the XML root tipAnalysisResult, holding resource identities
 * and an item list of TIPItem entries; both properties just store what callers assign.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

using Quarizo.Model;

namespace Quarizo.Apollo
{
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.tipresult", Priority = 0, MemberOf = "ResultDataOnly")]
    [XmlRoot("tipAnalysisResult")]
    public class TIPResult
    {
        private List<Identity> _Resources;
        private ItemList<TIPItem> _TIPItems;

        /// <summary>
        /// Written as a resourceSnapshotList wrapper with one resourceSnapshot child per Identity;
        /// a null list emits no wrapper element.
        /// </summary>
        [XmlArray("resourceSnapshotList")]
        [XmlArrayItem("resourceSnapshot")]
        public List<Identity> Resources
        {
            get
            {
                return _Resources;
            }
            set
            {
                _Resources = value;
            }
        }
        [XmlElement("itemList")]
        public ItemList<TIPItem> TIPItems
        {
            get
            {
                return _TIPItems;
            }
            set
            {
                _TIPItems = value;
            }
        }
    }
}
