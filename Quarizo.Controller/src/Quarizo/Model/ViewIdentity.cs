using System;
using System.Collections.Generic;

namespace Quarizo.Model
{
    /// <summary>
    /// The ViewIdentity struct is used to uniquely distinguish two virtual items
    /// A capitalized, whitespace-removed, version of the view fields is hashed and
    /// kept in a ViewIdentity struct.
    /// </summary>
    public class ViewIdentity
    {
        private string viewHash;
        private string allViewFields;

        public string ViewHash
        {
            get { return this.viewHash; }
            set { this.viewHash = value; }
        }

        public string AllViewFields
        {
            get { return this.allViewFields; }
            set { this.allViewFields = value; }
        }

        public override string ToString()
        {
            // ToString returns the field text, not the hash, so the output is readable.
            return this.AllViewFields;
        }

        public override int GetHashCode()
        {
            // A null or empty hash gives 0, so such identities all fall in one bucket.
            if (string.IsNullOrEmpty(this.ViewHash))
                return 0;
            return this.ViewHash.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ViewIdentity other = obj as ViewIdentity;
            if (null == other)
                return false;

            // Equality depends only on ViewHash and is ordinal; two identities with null hashes
            // compare as equal.
            return string.Equals(this.ViewHash, other.ViewHash);
        }
    }

    /// <summary>
    /// ViewIdentityBuilder is an abstract class whos only responsibility is
    /// determining how to get a ViewIdentity for the different sub types. All
    /// rules are implemented in the derrived classes.
    /// </summary>
    public abstract class ViewIdentityBuilder
    {
        /// <summary>
        /// Each overload has to give the same identity for the same set of view fields, whichever
        /// source it is built from.
        /// </summary>
        public abstract ViewIdentity GetViewIdentity(Quarizo.Web.Atom.Feed feed);

        public abstract ViewIdentity GetViewIdentity(Quarizo.VirtualizationInfo virtualizationInfo);

        public abstract ViewIdentity GetViewIdentity(ViewFieldDefinitionList viewFieldDefinitions);

        public abstract ViewIdentity GetViewIdentity(ViewDefinition viewFieldDefinitions);

        public abstract ViewIdentity GetViewIdentity(List<string> fieldNames);
    }
}
