/*
 * Declares a contract with two parameterless checks, one for requirements and one for results,
 * neither returning a value.
 */
namespace Quarizo.Core
{
    public interface IRuntimeContract
    {
        void CheckRequirements();
        void CheckResults();
    }
}
