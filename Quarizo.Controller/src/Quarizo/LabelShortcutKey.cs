/*
 * Pairs an address with a shortcut string; both start null and can be set freely, and the
 * collection is a plain list with no lookup or duplicate check.
 */
using System; 
using System.Xml.Serialization;
using System.Collections.Generic;
using Quarizo.Web; 

namespace Quarizo {
    public class LabelShortcutKeyCollection : List<LabelShortcutKey> { }

    public class LabelShortcutKey {
        public LabelShortcutKey() { }
        public LabelShortcutKey(String address, String shortcut) {
            this.Address = address;
            this.Shortcut = shortcut;
        }

        private String address = null;
        public String Address {
            get {
                return this.address;
            }
            set {
                this.address = value;
            }
        }
        private String shortcut = null;
        public String Shortcut {
            get {
                return this.shortcut;
            }
            set {
                this.shortcut = value;
            }
        }
    }
}
