/*
 * A list of search attributes whose Equals compares contents through
 * CollectionUtils.CollectionsEqual instead of by reference.
 */
using System.Collections.Generic;

namespace Quarizo
{
    public class SearchAttributeCollection : List<SearchAttribute>
    {
        public override bool Equals(object obj)
        {
            SearchAttributeCollection other = obj as SearchAttributeCollection;

            // Null or any other type is never equal.
            if (other == null)
                return false;

            return CollectionUtils.CollectionsEqual(this, other);
        }
    }
}
