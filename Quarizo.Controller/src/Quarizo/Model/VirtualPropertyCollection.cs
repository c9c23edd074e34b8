/*
 * Names a string-keyed dictionary of object values and adds no members.
 */
using System.Collections.Generic;
using Quarizo;

namespace Quarizo.Model
{
    public class VirtualPropertyCollection : Dictionary<string, object>
    {
        public VirtualPropertyCollection() { }
    }
}
