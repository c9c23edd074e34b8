/*
 * Extends BindingList for Identity items with address search. It finds the index of the item whose
 * marked address property, or marked address-to-remove property, equals a given string. The
 * constructor finds those two properties once by scanning the item type's attributes. The finders
 * then hand the chosen descriptor to the linear FindCore scan. The IResourceBindingList members
 * route to the base list's reset operations.
 */
using System;
using System.ComponentModel;

namespace Quarizo.Model
{
    // ****************************************************************************
    // identity binding list
    // **************************************************************************** 
    public class IdentityBindingList<T> : BindingList<T>, IResourceBindingList where T : Identity
    {
        private PropertyDescriptor addressToDeletePropertyDescriptor;
        private PropertyDescriptor addressPropertyDescriptor;

        public IdentityBindingList()
            : base()
        {
            AddressAttribute addressAttribute = new AddressAttribute();
            AddressToRemoveAttribute addressToDeleteAttribute = new AddressToRemoveAttribute();
            // For each role, only the first matching property in TypeDescriptor's order is kept
            // and later matches are ignored. A role with no marked property leaves its descriptor
            // null.
            PropertyDescriptorCollection pdc1 = TypeDescriptor.GetProperties(typeof(T));
            foreach (PropertyDescriptor pd in pdc1)
            {
                if (pd.Attributes.Contains(addressAttribute))
                {
                    if (addressPropertyDescriptor == null)
                        addressPropertyDescriptor = pd;
                }
                if (pd.Attributes.Contains(addressToDeleteAttribute))
                {
                    if (addressToDeletePropertyDescriptor == null)
                        addressToDeletePropertyDescriptor = pd;
                }
            }
        }

        public PropertyDescriptor AddressToDeletePropertyDescriptor
        {
            get { return this.addressToDeletePropertyDescriptor; }
            set { this.addressToDeletePropertyDescriptor = value; }
        }

        public PropertyDescriptor AddressPropertyDescriptor
        {
            get { return this.addressPropertyDescriptor; }
            set { this.addressPropertyDescriptor = value; }
        }

        /// <summary>
        /// Returning true tells BindingList that searching is supported, so IBindingList.Find
        /// reaches FindCore below.
        /// </summary>
        protected override bool SupportsSearchingCore
        {
            get { return true; }
        }

        /// <summary>
        /// Scans from index 0 and returns the first match, or -1 if none. object.Equals lets a null
        /// key match a null property value. For string values the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        protected override int FindCore(PropertyDescriptor prop, object key)
        {
            for (int i = 0; i < this.Count; ++i)
            {
                T item = this[i];
                object p = prop.GetValue(item);
                if (object.Equals(p, key))
                    return i;
            }
            return -1;
        }

        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);
        }

        public int FindByAddress(string href)
        {
            return this.FindCore(this.addressPropertyDescriptor, href);
        }

        public int FindByAddressToRemove(string href)
        {
            return this.FindCore(this.addressToDeletePropertyDescriptor, href);
        }

        /// <summary>
        /// Explicit implementations forward to BindingList's ResetItem and ResetBindings, which
        /// raise ListChanged so bound views refresh.
        /// </summary>
        void IResourceBindingList.ResetItem(int position)
        {
            this.ResetItem(position);
        }

        void IResourceBindingList.ResetBindings()
        {
            this.ResetBindings();
        }
    }
}
