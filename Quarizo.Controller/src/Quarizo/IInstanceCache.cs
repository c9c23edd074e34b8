/*
 * Contract for handing out a cached instance of type T.
 */
namespace Quarizo
{
    public interface IInstanceCache<T>
    {
        T GetCachedInstance();
    }
}
