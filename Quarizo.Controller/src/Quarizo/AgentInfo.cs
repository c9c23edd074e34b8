using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarizo
{
    public class AgentInfo
    {
        public AgentInfo()
        {
            AddressChanged += AgentInfo_AddressChanged;
        }

        private void AgentInfo_AddressChanged(object sender, EventArgs e)
        {
        }

        private string address;

        [XmlText]
        public string Address
        {
            get { return address; }
            set {
                address = value;
                // The event fires on every set, even when the new value equals the old one.
                OnAddressChanged();
            }
        }      

        /// <summary>
        /// This constructor writes the field directly, so no AddressChanged is raised and the
        /// internal handler is not attached.
        /// </summary>
        public AgentInfo(string address)
        {
            this.address = address;
        }

        public override string ToString()
        {
            return address;
        }

        public event EventHandler AddressChanged;
        protected virtual void OnAddressChanged()
        {
            EventHandler handler = AddressChanged;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }   

        /// <summary>
        /// Returns a valid uri if able to force address
        /// to a valid uri
        /// </summary>
        public static Uri ForceUri(string address)
        {
            Uri uri = null;
            if (!Uri.TryCreate(address, UriKind.Absolute, out uri))
                if (!Uri.TryCreate("https://" + address, UriKind.Absolute, out uri))
                    return null;

            return uri;
        }
    }

    public class AgentInfoList : List<AgentInfo>
    {
        public bool Contains(string address)
        {
            // Matches by exact, case-sensitive string equality on Address.
            return !(null == this.Find(a => a.Address == address));
        }

        public override string ToString()
        {
            // Every entry, including the last, is followed by a comma (two agents give "a,b,"),
            // and an empty list gives an empty string.
            var sb = new System.Text.StringBuilder();
            foreach (var ai in this)
            {
                sb.AppendFormat("{0},", ai); 
            }

            return sb.ToString();
        }
    }
}
