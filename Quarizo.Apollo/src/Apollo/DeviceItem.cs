/*
 * Holds one record of device and driver details as eleven settable properties, each backed by a
 * private field with no logic of its own. All five numeric properties are nullable UInt64 values
 * displayed through Quarizo.HexConverter with the Quarizo.UI.HexNumberEditor. Every property is
 * marked ReadOnly(true), which limits editing in a property grid but not assignment from code. The
 * Display attributes give each property its label.
 */
using System;
using System.ComponentModel;
using Quarizo.Model;

namespace Quarizo.Apollo
{
    /// <summary>
    /// This class represents a DeviceItem driver.
    /// </summary>
    public class DeviceItem
    {
        /// <summary>
        /// The numeric fields are nullable, so a value that was never filled in stays null and is
        /// not confused with zero. The string fields likewise start as null rather than empty.
        /// </summary>
        private UInt64? m_DeviceObject = null;
        private string m_DeviceName = null;
        private string m_DriverName = null;
        /// <summary>
        /// The Attached fields form a second object, name and driver group, and the AttachedTo
        /// fields below form a third. Each field is set independently of the others.
        /// </summary>
        private UInt64? m_AttachedDeviceObject = null;
        private string m_AttachedDeviceName = null;
        private UInt64? m_AttachedDriverObject = null;
        private string m_AttachedDriverName = null;
        private UInt64? m_AttachedToDeviceObject = null;
        private string m_AttachedToDeviceName = null;
        private UInt64? m_AttachedToDriverObject = null;
        private string m_AttachedToDriverName = null;

        /// <summary>
        /// The Editor attribute names its editor and base types as assembly-qualified strings, so a
        /// designer loads the editor from Quarizo.Model.UI only when it asks for one.
        /// </summary>
        [Display(SingularNoun = "Device Object")]
        [TypeConverter(typeof(Quarizo.HexConverter)), Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing"), ReadOnly(true)]
        public UInt64? DeviceObject
        {
            get { return m_DeviceObject; }
            set { m_DeviceObject = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Device Name")]
        public string DeviceName
        {
            get { return m_DeviceName; }
            set { m_DeviceName = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Driver Name")]
        public string DriverName
        {
            get { return m_DriverName; }
            set { m_DriverName = value; }
        }

        [ReadOnly(true), TypeConverter(typeof(Quarizo.HexConverter)), Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing"), Display(SingularNoun = "Attached Device Object")]
        public UInt64? AttachedDeviceObject
        {
            get { return m_AttachedDeviceObject; }
            set { m_AttachedDeviceObject = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Attached Device Name")]
        public string AttachedDeviceName
        {
            get { return m_AttachedDeviceName; }
            set { m_AttachedDeviceName = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Attached Driver Object")]
        [TypeConverter(typeof(Quarizo.HexConverter)), Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public UInt64? AttachedDriverObject
        {
            get { return m_AttachedDriverObject; }
            set { m_AttachedDriverObject = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Attached Driver Name")]
        public string AttachedDriverName
        {
            get { return m_AttachedDriverName; }
            set { m_AttachedDriverName = value; }
        }

        [ReadOnly(true), TypeConverter(typeof(Quarizo.HexConverter)), Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        [Display(SingularNoun = "Attached to Device Object")]
        public UInt64? AttachedToDeviceObject
        {
            get { return m_AttachedToDeviceObject; }
            set { m_AttachedToDeviceObject = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Attached to Device Name")]
        public string AttachedToDeviceName
        {
            get { return m_AttachedToDeviceName; }
            set { m_AttachedToDeviceName = value; }
        }

        /// <summary>
        /// This carries the same attribute set as the other four numeric properties. A new numeric
        /// property needs TypeConverter, Editor and ReadOnly together to display the same way.
        /// </summary>
        [ReadOnly(true), TypeConverter(typeof(Quarizo.HexConverter)), Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing"), Display(SingularNoun = "Attached to Driver Object")]
        public UInt64? AttachedToDriverObject
        {
            get { return m_AttachedToDriverObject; }
            set { m_AttachedToDriverObject = value; }
        }

        [ReadOnly(true), Display(SingularNoun = "Attached to Driver Name")]
        public string AttachedToDriverName
        {
            get { return m_AttachedToDriverName; }
            set { m_AttachedToDriverName = value; }
        }
    }
}
