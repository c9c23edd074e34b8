using System.Collections.Generic;
using Quarizo.Model;

namespace IndicatorEditor
{
    /// <summary>
    /// The indicators that carry one group link. A group link is a link whose relationship is
    /// GroupType and whose content is the group name.
    /// </summary>
    public class Group
    {
        /// <summary>
        /// The relationship of a group link, the Type that AddGroupDialog returns.
        /// </summary>
        public static string GroupType = "group";

        private string name;
        private List<IndicatorOfCompromise> indicators;

        public Group(string name)
        {
            this.name = name;
            indicators = new List<IndicatorOfCompromise>();
        }

        public List<IndicatorOfCompromise> Indicators
        {
            get { return indicators; }
        }
    }
}
