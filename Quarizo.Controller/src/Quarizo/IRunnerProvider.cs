/*
 * Contract for objects exposing a settable runner that queues runnables.
 */
namespace Quarizo
{
    public interface IRunnerProvider
    {
      IRunner Runner { get; set; }
    }

}
