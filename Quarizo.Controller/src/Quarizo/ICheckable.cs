/*
 * Contract for starting a check asynchronously and raising CheckCompleted when done.
 */
namespace Quarizo
{
    public delegate void CheckEventHandler( object sender, CheckEventArgs args );

    public interface ICheckableAsync
    {
        void CheckAsync();
        event CheckEventHandler CheckCompleted;
    }
}
