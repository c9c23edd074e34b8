/*
 * Declares a settable address string together with a parameterless removal method.
 */
namespace Quarizo.Model
{
    public interface IRelation
    {
        string AddressToRemove { get; set; }
        void RemoveFromContainer();
    }
}
