/*
 * Contract for a named, typed field with priority and weight that extracts its value from a given
 * resource.
 */
namespace Quarizo
{
    using System;

    public interface IComplexPropertyField
    {
        string Context { get; set; }
        string Name { get; set; }
        int Priority { get; set; }
        float Weight { get; set; }
        Type Type { get; set; }
        object GetValue(object resource, object[] index);
        bool IsFirstPass { get; set; }
    }
}
