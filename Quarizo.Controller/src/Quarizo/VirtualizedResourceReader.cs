using Quarizo.Web.Atom; 
using Quarizo.Model; 
using System.Text; 
using System; 
using Quarizo.Web;

namespace Quarizo {
    public class VirtualizedResourceReader : VirtualizedFeedReader {
        public VirtualizedResourceReader() {
            ControllerChanged += new EventHandler(VirtualizedResourceFeedReader_ControllerChanged);
        }

        /// <summary>
        /// The builder is static and shared. Whichever reader last changes its controller sets the
        /// controller for every reader.
        /// </summary>
        private void VirtualizedResourceFeedReader_ControllerChanged(object sender, EventArgs e) {
            ResourceBuilder.Controller = Controller;
        }

        // use for resources loaded from our native web service
        // other feeds may need different resource builders
        public ResourceBuilder ResourceBuilder {
            get { return GetResourceBuilder(); }
        }

        // This is lazy initialized so we only create one instance
        // but we never create one unless and until it's needed.
        private static ResourceBuilder GlobalResourceBuilder = null;

        /// <summary>
        /// Created on first use and reused by all readers. There is no locking around the creation.
        /// </summary>
        private ResourceBuilder GetResourceBuilder() {
            if (GlobalResourceBuilder == null)
                GlobalResourceBuilder = new ResourceBuilder();

            return GlobalResourceBuilder;
        }

        protected override Object ConvertEntry(Feed feed, Entry entry) {
            return ResourceBuilder.BuildResource(feed, entry);
        }

        /// <summary>
        /// Empty parts leave gaps between the separators, and collapsing the whitespace removes
        /// them.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0} {1} {2} {3}", TotalRecords, Title, Order, IncludeFilter);

            return StringUtils.CollapseWhitespace(sb.ToString());
        }
    }
}
