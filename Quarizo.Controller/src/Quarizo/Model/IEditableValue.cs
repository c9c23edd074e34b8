/*
 * Extends IUpdatable with untyped get and set of a value, the Type it is edited as, and a
 * read-only IsShared flag.
 */
using System;

namespace Quarizo.Model
{
    public interface IEditableValue : IUpdatable
    {
        Type GetEditableType();

        object GetEditableValue();

        void SetEditableValue(object value);

        bool IsShared { get; }
    }
}
