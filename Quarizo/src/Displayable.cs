/*
 * Holds a display name, type and format whose setters raise a Changing event before storing the
 * new value and a Changed event after it, so handlers can see both the old and the new state. Each
 * event fires on every set, even when the value is unchanged, and none of the three properties is
 * written by XML serialization.
 */
using Quarizo;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo
{
    public class Displayable
    {

        private string displayName;

        [XmlIgnore]
        public virtual string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                // Handlers of DisplayNameChanging still read the old name through the getter.
                this.OnDisplayNameChanging();
                displayName = value;
                this.OnDisplayNameChanged();
            }
        }

        public event EventHandler DisplayNameChanged;
        protected virtual void OnDisplayNameChanged()
        {
            // Copying the delegate to a local keeps a handler removed on another thread from
            // leaving null between the check and the call.
            EventHandler evt = DisplayNameChanged;
            if (evt != null)
                evt(this, EventArgs.Empty);
        }

        public event EventHandler DisplayNameChanging;
        protected virtual void OnDisplayNameChanging()
        {
            EventHandler evt = DisplayNameChanging;
            if (evt != null)
                evt(this, EventArgs.Empty);
        }

        private Type displayType = null;

        [XmlIgnore]
        public virtual Type DisplayType
        {
            get
            {
                return displayType;
            }
            set
            {
                this.OnDisplayTypeChanging();
                displayType = value;
                this.OnDisplayTypeChanged();
            }
        }

        public event EventHandler DisplayTypeChanged;
        protected virtual void OnDisplayTypeChanged()
        {
            EventHandler evt = DisplayTypeChanged;
            if (evt != null)
                evt(this, EventArgs.Empty);
        }

        public event EventHandler DisplayTypeChanging;
        protected virtual void OnDisplayTypeChanging()
        {
            EventHandler evt = DisplayTypeChanging;
            if (evt != null)
                evt(this, EventArgs.Empty);
        }

        /// <summary>
        /// Starts null, like displayType; no setter here rejects null.
        /// </summary>
        private DataFormat displayFormat = null;

        [XmlIgnore]
        public virtual DataFormat DisplayFormat
        {
            get
            {
                return displayFormat;
            }
            set
            {
                this.OnDisplayFormatChanging();
                displayFormat = value;
                this.OnDisplayFormatChanged();
            }
        }

        public event EventHandler DisplayFormatChanged;
        /// <summary>
        /// A subclass overriding this must call the base method to keep raising
        /// DisplayFormatChanged.
        /// </summary>
        protected virtual void OnDisplayFormatChanged()
        {
            EventHandler evt = DisplayFormatChanged;
            if (evt != null)
                evt(this, EventArgs.Empty);
        }

        public event EventHandler DisplayFormatChanging;
        protected virtual void OnDisplayFormatChanging()
        {
            EventHandler evt = DisplayFormatChanging;
            if (evt != null)
                evt(this, EventArgs.Empty);
        }
    }

}
