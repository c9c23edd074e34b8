/*
 * Contract for objects that hold a settable REST controller reference.
 */
namespace Quarizo
{
    public interface IRestControllerBound
    {
        IRestController Controller { get; set; }
    }
}
