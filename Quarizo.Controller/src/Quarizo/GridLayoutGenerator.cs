/*
 * Abstract contract for filling a GridLayoutInfo with columns for a type.
 */
using System;

namespace Quarizo
{
    public abstract class GridLayoutGenerator
    {
        public abstract void BuildGridLayout(GridLayoutInfo gli, Type t, string context);
    }
}
