using System;
using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// Any component that receives progress notifications.
    /// </summary>
    public interface IProgressSink
    {
        /// <summary>
        /// Has the EventHandler signature, so it can be attached directly to progress events.
        /// </summary>
        void OnProgress(object sender, EventArgs e);
    }
}
