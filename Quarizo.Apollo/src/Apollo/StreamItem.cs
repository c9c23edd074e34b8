/*
 * Extends HashItem with an optional size in bytes and a name, both plain field-backed properties
 * with no validation or change events; a null size means no size was recorded.
 */
using System;

namespace Quarizo.Apollo
{
    public class StreamItem : HashItem
    {
        private Nullable<long> sizeInBytes;
        private string name;

        [Display(SingularNoun="Size (in Bytes)")]
        public Nullable<long> SizeInBytes
        {
            get
            {
                return this.sizeInBytes;
            }
            set
            {
                this.sizeInBytes = value;
            }
        }

        [Display(SingularNoun="Name")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
    }
}
