/*
 * Resolves a syndication item's own link to an absolute Uri. GetSelfLink picks the first link
 * whose relationship is self, empty or null, and First throws InvalidOperationException when none
 * exists.
 */
namespace Quarizo
{
    using System;
    using System.ServiceModel.Syndication;
    using System.Linq;

    public static class SyndicationExtensions
    {
        public static SyndicationLink GetSelfLink(this SyndicationItem item)
        {
            return item.Links.First(link => link.RelationshipType == string.Empty || link.RelationshipType == "self" || link.RelationshipType == null);
        }

        public static Uri GetSelfLinkUri(this SyndicationItem item)
        {
            GetSelfLink(item);
            SyndicationFeed feed = item.SourceFeed;
            if (feed == null)
            {
                throw new ArgumentNullException("SourceFeed");
            }
            return GetSelfLinkUri(item, feed.BaseUri);
        }

        public static Uri GetSelfLinkUri(this SyndicationItem item, Uri feedBase)
        {
            SyndicationLink link = GetSelfLink(item);
            // An absolute link is returned as it is; otherwise link.Uri is resolved against
            // feedBase, which the one-argument overload takes from SourceFeed.
            return link.Uri != null && link.Uri.IsAbsoluteUri ? link.Uri : new Uri(feedBase, link.Uri);
        }

    }
}
