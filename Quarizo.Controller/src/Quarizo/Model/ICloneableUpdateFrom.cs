/*
 * Declares one method taking an untyped result object and a clone flag, returning nothing.
 */
namespace Quarizo.Model
{
    public interface ICloneableUpdateFrom
    {
        void UpdateFrom( object result, bool clone );
    }
}
