/*
 * Virtualized container of NamedResource items that switches its feed sync strategy to Replace on
 * construction; Update only defers to the base.
 */
using System.Xml.Serialization;

namespace Quarizo.Model
{
    public class TargetResourceContainer : VirtualizedResourceContainer<NamedResource>
    {
        public TargetResourceContainer()
            : base()
        {
            this.FeedSyncStrategy = ResourceContainer.SyncStrategy.Replace;
        }

        public override void Update(bool force)
        {
            base.Update(force);
        }
    }
}
