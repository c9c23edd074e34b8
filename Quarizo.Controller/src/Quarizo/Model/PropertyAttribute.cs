/*
 * A label that also carries a value of any type, raising ValueChanged when the property is
 * assigned, and exposing the value for generic editing. Editing replaces the node:
 * SetEditableValue commits a copy holding the new value, then deletes this instance.
 */
using System;
using System.Xml;

using System.Xml.Serialization;
using System.Xml.Schema;

namespace Quarizo.Model
{
    /// <summary>
    /// A key value pair.
    /// </summary>
    [Serializable]
    [DataFormat(VendorScopedSubType = "property")]
    [XmlType("Property")]
    public class PropertyAttribute : LabelAttribute, IEditableValue, IUpdatable
    {
        private object value;
        [XmlElement("value")]
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                // Raised on every assignment, even when the new value equals the old one.
                OnValueChanged();
            }
        }

        #region Events

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
        #endregion

        #region IUpdateable
        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);

            PropertyAttribute prop = result as PropertyAttribute;
            if (prop == null)
                return;

            // Assigns the field directly, so refreshing from a result does not raise ValueChanged.
            value = prop.value;
        }
        #endregion

        /// <summary>
        /// Passes a null name and value; the setter's event fires before anyone can have
        /// subscribed.
        /// </summary>
        public PropertyAttribute() : this( null, null ) { }

        public PropertyAttribute(string dn, object value)
            : base(dn)
        {
            Value = value;
        }

        #region IEditableValue Members

        public Type GetEditableType()
        {
            // Reports the runtime type of the current value, e.g. Int32 for a boxed 5, or object
            // when the value is null.
            if (value != null)
                return value.GetType();
            return typeof(object);
        }

        public object GetEditableValue()
        {
            return Value;
        }

        public void SetEditableValue(object value)
        {
            // The copy takes this node's Container and is committed first; only after that is this
            // instance given the value and deleted.
            PropertyAttribute clone = CreateCopy() as PropertyAttribute;

            // we have to do the hokey-pokey.
            clone.Container = Container;
            clone.Value = value;
            clone.Commit();

            // Remove this node, whose commit
            // will never run
            Value = value;
            Delete();
        }

        #endregion
    }
}
