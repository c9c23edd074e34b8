namespace Quarizo
{
    using System.ComponentModel;

    /// <summary>
    /// An interface to indicate that an ISynchronizeInvoker is being used/provided.
    /// </summary>
    public interface ISynchronizedInvokerUser
    {
        /// <summary>
        /// The singular instance object that will respond to GUI thread access requests.
        /// </summary>
        ISynchronizeInvoke SynchronizedInvoker { get; set; }
    }
}
