using System;
using System.Collections.Generic;
using System.Text;
using Quarizo.Model;

namespace Quarizo.Model
{
    public class ResourceList : List<Resource>
    {
        public delegate bool PropertyCheckDelegate(Resource resource);

        private object openContext;

        public ResourceList()
        {
        }

        public ResourceList(params Resource[] resources)
            : this((IEnumerable<Resource>)resources)
        {
        }

        public ResourceList(IEnumerable<Resource> collection)
            : base(collection)
        {
        }

        static public string GetAbbreviatedDescription(ResourceList resources)
        {
            // This text is overwritten on every path; a null list throws before it is used.
            string result = "<Error Describing the ResourceList>";

            // Ensure we were given the correct parameters
            if (resources.Count == 1)
            {
                // Given one resource, return the populated view with its name
                result = resources[0].DisplayName;
            }
            else if (resources.Count > 0)
            {
                // Two or more resources give a count such as "3 items" instead of names.
                result = string.Format("{0} items", resources.Count);
            }
            else
            {
                result = "Empty List";
            }

            return result;
        }

        /// <summary>
        /// Gets or sets the destination to be used when opening resources from this list.
        /// </summary>
        public object OpenContext
        {
            get { return openContext; }
            set { openContext = value; }
        }

        /// <summary>
        /// Returns true if the predicate returns true for each object in the list.
        /// </summary>
        public bool IsTrueForAll(PropertyCheckDelegate IsTrueDelegate)
        {
            try
            {
                // A null predicate is rejected even when the list is empty.
                if (IsTrueDelegate == null)
                    throw new ApplicationException("Delegate not given.");

                // Cycle through all the resources in the collection
                foreach (Resource resource in this)
                {
                    bool b = IsTrueDelegate(resource);
                    if (!b)
                        return false;
                }

                // An empty list counts as true for all.
                return true;

            }
            catch (Exception ex)
            {
                // Rethrowing this way resets the exception's stack trace to this method.
                throw ex;
            }

        }

        /// <summary>
        /// Returns true if the predicate returns true for ANY object in the list.
        /// </summary>
        public bool IsTrueForAny(PropertyCheckDelegate IsTrueDelegate)
        {
            try
            {
                if (IsTrueDelegate == null)
                    throw new ApplicationException("Delegate not given.");

                // Cycle through all the resources in the collection
                foreach (Resource resource in this)
                {
                    bool b = IsTrueDelegate(resource);
                    if (b)
                        return true;
                }

                // An empty list counts as false for any.
                return false;

            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Get a string of addresses based on the resources in the list.
        /// </summary>
        public string GetAddresses()
        {
            StringBuilder addresses = new StringBuilder();
            // Every element must implement IAddressable; any other element throws an
            // InvalidCastException. Each address is followed by a newline, including the last one.
            foreach (IAddressable a in this)
            {
                addresses.Append(a.Address);
                addresses.Append(Environment.NewLine);
            }

            return addresses.ToString();
        }

        public override string ToString()
        {
            return string.Format("{0} items", Count);
        }
    }
}
