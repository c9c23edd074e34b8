/*
 * Declares one read-only property returning a VirtualPropertyCollection, with no setter for
 * implementers to provide.
 */
namespace Quarizo.Model
{
    public interface IVirtualProperties
    {
        VirtualPropertyCollection VirtualProperties { get; }
    }
}
