/*
 * Holds an address, serialized as the href attribute, and reports changes to it through the
 * AddressChanging and AddressChanged events. The setter raises AddressChanging before the field
 * changes and AddressChanged after, so handlers see the old value and then the new one. The
 * constructor that takes an address assigns the field directly and raises no events.
 */
namespace Quarizo.Model
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    public class Identity : IAddressable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe on another
        /// thread between the check and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnPropertyChanging(string property) { var ev = PropertyChanging; if (ev != null) ev( this, new PropertyChangingEventArgs(property) ); } // protected virtual void OnPropertyChanging
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string property) { var ev = PropertyChanged; if (ev != null) ev( this, new PropertyChangedEventArgs(property) ); } // protected virtual void OnPropertyChanged
        
        private string address;
        [ReadOnly(true), Browsable(false)]
        [Address, XmlAttribute("href")]
        public string Address
        {
            get { return address; }
            set
            {
                // Strings compare by value here, so assigning an equal address raises neither
                // event.
                if (address == value) return; // no change
                OnAddressChanging();
                address = value;
                OnAddressChanged();
            } // set
        } // public string Address
    
        public event EventHandler AddressChanged;
        protected virtual void OnAddressChanged() { var ev = AddressChanged; if (ev != null) ev( this, EventArgs.Empty ); } // protected virtual void OnAddressChanged
    
        public event EventHandler AddressChanging;
        protected virtual void OnAddressChanging() { var ev = AddressChanging; if (ev != null) ev( this, EventArgs.Empty ); } // protected virtual void OnAddressChanging
    
        public Identity()
        {
        } // public Identity

        public Identity(string address)
        {
            this.address = address;
        } // public Identity
    }
}
