/*
 * Declares a single settable attribute container, named by its fully qualified Quarizo type.
 */
namespace Quarizo.Model
{
    public interface IAttributed
    {
        Quarizo.ResourceAttributeContainer Attributes { get; set; }
    }
}
