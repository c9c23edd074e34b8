/*
 * Holds one driver record as a plain data object that XmlSerializer reads and writes and that a
 * property grid displays. Every member pairs a private field with a pass-through property. Setters
 * store the value as given, with no checks, copies or side effects, and getters return it
 * unchanged, so members can be filled and read in any order. Numeric values are nullable so that a
 * missing value stays distinct from zero, and most of them are shown through HexConverter with an
 * editor named by string. Attributes on the class and its properties set the XML element names,
 * the list layouts, and which members the display hides or marks read-only.
 */
namespace Quarizo.Apollo {
    
    
    /// <summary>
    /// The class never reads these attribute values itself, so changing ContainerName, MemberOf or
    /// Priority affects only code that inspects XsdDataFormatAttribute, not how this object stores
    /// its data.
    /// </summary>
    [XsdDataFormatAttribute("http://schemas.quarizo.com/2010/09/", "mir.w32drivers-memory", ContainerName="itemList", MemberOf="ResultDataOnly", Priority=0)]
    public class DriverItem : HashItem {
        
        /// <summary>
        /// Backing store for DriverObjectAddress. Null means no value was set, which is kept apart
        /// from an address of 0.
        /// </summary>
        private System.Nullable<ulong> driverObjectAddressField;
        
        /// <summary>
        /// Backing store for ImageSize. Its property has no hex converter, so unlike the address
        /// fields it is displayed as an ordinary number.
        /// </summary>
        private System.Nullable<ulong> imageSizeField;
        
        /// <summary>
        /// Backing store for ImageBase. Nothing here relates it to imageSizeField, so the two are
        /// set independently and either may be null while the other has a value.
        /// </summary>
        private System.Nullable<ulong> imageBaseField;
        
        /// <summary>
        /// Backing store for DriverName. It is null until set, and an empty string is stored as is.
        /// </summary>
        private string driverNameField;
        
        /// <summary>
        /// This field and the next two follow the same nullable pattern, and each is changed only
        /// through its own property.
        /// </summary>
        private System.Nullable<ulong> driverInitField;
        
        private System.Nullable<ulong> driverStartIoField;
        
        private System.Nullable<ulong> driverUnloadField;
        
        /// <summary>
        /// Holds the child device records. When writing, XmlSerializer emits no DeviceItem elements
        /// for either null or an empty array, so the XML cannot tell those two states apart.
        /// </summary>
        private DeviceItem[] deviceItemsField;
        
        /// <summary>
        /// From here to irpMJPnpField there is one nullable value per IRP_MJ element name used in
        /// the XML. Each entry is independent of the others, and a null leaves that entry without a
        /// value rather than 0.
        /// </summary>
        private System.Nullable<ulong> irpMJCreateField;
        
        private System.Nullable<ulong> irpMJCreateNamedPipeField;
        
        private System.Nullable<ulong> irpMJCloseField;
        
        private System.Nullable<ulong> irpMJWriteField;
        
        private System.Nullable<ulong> irpMJReadField;
        
        private System.Nullable<ulong> irpMJQueryInformationField;
        
        private System.Nullable<ulong> irpMJSetInformationField;
        
        /// <summary>
        /// Feeds the IrpMYQueryEa property, whose XML element name comes from its attribute rather
        /// than from this field or property name.
        /// </summary>
        private System.Nullable<ulong> irpMYQueryEaField;
        
        private System.Nullable<ulong> irpMJSetEaField;
        
        /// <summary>
        /// Feeds IrpMjFlushBuffers. The XML name IRP_MJ_FLUSH_BUFFERS is fixed by the attribute on
        /// that property, so renaming either one in code leaves the XML unchanged.
        /// </summary>
        private System.Nullable<ulong> irpMjFlushBuffersField;
        
        private System.Nullable<ulong> irpMJQueryVolumeInformationField;
        
        private System.Nullable<ulong> irpMJSetVolumeInformationField;
        
        private System.Nullable<ulong> irpMJDirectoryControlField;
        
        private System.Nullable<ulong> irpMJFileSystemControlField;
        
        private System.Nullable<ulong> irpMJDeviceControlField;
        
        private System.Nullable<ulong> irpMJInternalDeviceControlField;
        
        private System.Nullable<ulong> irpMJShutdownField;
        
        private System.Nullable<ulong> irpMJLockControlField;
        
        private System.Nullable<ulong> irpMJCleanupField;
        
        private System.Nullable<ulong> irpMJCreateMailslotField;
        
        private System.Nullable<ulong> irpMJQuerySecurityField;
        
        private System.Nullable<ulong> irpMJSetSecurityField;
        
        private System.Nullable<ulong> irpMJPowerField;
        
        private System.Nullable<ulong> irpMJSystemControlField;
        
        private System.Nullable<ulong> irpMJDeviceChangeField;
        
        private System.Nullable<ulong> irpMJQueryQuotaField;
        
        private System.Nullable<ulong> irpMJSetQuotaField;
        
        private System.Nullable<ulong> irpMJPnpField;
        
        /// <summary>
        /// signatureExistsField and signatureVerifiedField each have three states: true, false, or
        /// null when no result was recorded. Nothing here forces them to agree, so verified can be
        /// true while exists is false or null.
        /// </summary>
        private System.Nullable<bool> signatureExistsField;
        
        private System.Nullable<bool> signatureVerifiedField;
        
        /// <summary>
        /// This string and the two certificate strings that follow are free text, stored exactly as
        /// given.
        /// </summary>
        private string signatureDescriptionField;
        
        private string certificateSubjectField;
        
        private string certificateIssuerField;
        
        /// <summary>
        /// Nested PE details, held by reference. The getter returns this same object, so changes
        /// made through it show up in this item.
        /// </summary>
        private PEInfo pEInfoField;
        
        /// <summary>
        /// The string list for this driver, also held by reference. Only the Strings property and
        /// its attributes affect how it is serialized.
        /// </summary>
        private ItemBase.StringList strings;
        
        /// <summary>
        /// ReadOnlyAttribute(true) only tells the property grid to block editing. The public setter
        /// stays because XmlSerializer needs it to fill the value when reading. The editor is named
        /// by assembly-qualified strings, so its UI assembly is resolved when the editor is
        /// requested rather than referenced at compile time.
        /// </summary>
        [DisplayAttribute(SingularNoun="Driver Object Address")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> DriverObjectAddress {
            // Returns the stored nullable as is. Callers must check HasValue before reading Value,
            // because Value throws InvalidOperationException when the value is null.
            get {
                return this.driverObjectAddressField;
            }
            // Accepts any ulong or null, including 0. No range check is made against ImageBase or
            // ImageSize.
            set {
                this.driverObjectAddressField = value;
            }
        }
        
        /// <summary>
        /// This property has no XmlElementAttribute, so XmlSerializer names its element ImageSize
        /// after the property. With no TypeConverterAttribute, the grid shows the number in
        /// decimal, for example 8192 rather than 0x2000.
        /// </summary>
        [DisplayAttribute(SingularNoun="Image Size")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        public System.Nullable<ulong> ImageSize {
            get {
                return this.imageSizeField;
            }
            set {
                this.imageSizeField = value;
            }
        }
        
        /// <summary>
        /// Uses the same display setup as DriverObjectAddress. No XmlElementAttribute pins the
        /// name, so renaming this property also renames its XML element.
        /// </summary>
        [DisplayAttribute(SingularNoun="Image Base")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> ImageBase {
            get {
                return this.imageBaseField;
            }
            set {
                this.imageBaseField = value;
            }
        }
        
        /// <summary>
        /// A string needs no converter, so the grid shows it as plain text. When the value is null,
        /// XmlSerializer writes no element for it.
        /// </summary>
        [DisplayAttribute(SingularNoun="Driver Name")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        public string DriverName {
            get {
                return this.driverNameField;
            }
            set {
                this.driverNameField = value;
            }
        }
        
        /// <summary>
        /// DriverInit, DriverStartIo and DriverUnload share the hex display and read-only setup.
        /// Each is serialized under its own property name.
        /// </summary>
        [DisplayAttribute(SingularNoun="Driver Init")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> DriverInit {
            get {
                return this.driverInitField;
            }
            set {
                this.driverInitField = value;
            }
        }
        
        /// <summary>
        /// The slash in the display label is only text shown to the user and has no effect on the
        /// XML element name DriverStartIo.
        /// </summary>
        [DisplayAttribute(SingularNoun="Driver Start I/O")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> DriverStartIo {
            get {
                return this.driverStartIoField;
            }
            set {
                this.driverStartIoField = value;
            }
        }
        
        [DisplayAttribute(SingularNoun="Driver Unload")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> DriverUnload {
            get {
                return this.driverUnloadField;
            }
            set {
                this.driverUnloadField = value;
            }
        }
        
        /// <summary>
        /// XmlElementAttribute on an array makes XmlSerializer write each entry as a sibling
        /// DeviceItem element directly inside this item, with no wrapping list element, unlike
        /// Strings below. The two DisplayAttribute entries both hide the list, and one of them
        /// applies only in the grid context.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DeviceItem")]
        [DisplayAttribute(Context="grid", Hide=true)]
        [DisplayAttribute(SingularNoun="Device Items", Hide=true)]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        public DeviceItem[] DeviceItems {
            // Returns the stored array itself, not a copy, so changing its elements changes this
            // item.
            get {
                return this.deviceItemsField;
            }
            // Replaces the whole array reference. Arrays have a fixed length, so adding a device
            // means assigning a new, larger array.
            set {
                this.deviceItemsField = value;
            }
        }
        
        /// <summary>
        /// Each IRP_MJ property sets its XML element name with XmlElementAttribute. The C# name can
        /// therefore change without breaking the reading or writing of existing XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_CREATE")]
        [DisplayAttribute(SingularNoun="IRP_MJ_CREATE")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJCreate {
            get {
                return this.irpMJCreateField;
            }
            set {
                this.irpMJCreateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_CREATE_NAMED_PIPE")]
        [DisplayAttribute(SingularNoun="IRP_MJ_CREATE_NAMED_PIPE")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJCreateNamedPipe {
            get {
                return this.irpMJCreateNamedPipeField;
            }
            set {
                this.irpMJCreateNamedPipeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_CLOSE")]
        [DisplayAttribute(SingularNoun="IRP_MJ_CLOSE")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJClose {
            get {
                return this.irpMJCloseField;
            }
            set {
                this.irpMJCloseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_WRITE")]
        [DisplayAttribute(SingularNoun="IRP_MJ_WRITE")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJWrite {
            get {
                return this.irpMJWriteField;
            }
            set {
                this.irpMJWriteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_READ")]
        [DisplayAttribute(SingularNoun="IRP_MJ_READ")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJRead {
            get {
                return this.irpMJReadField;
            }
            set {
                this.irpMJReadField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_QUERY_INFORMATION")]
        [DisplayAttribute(SingularNoun="IRP_MJ_QUERY_INFORMATION")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJQueryInformation {
            get {
                return this.irpMJQueryInformationField;
            }
            set {
                this.irpMJQueryInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SET_INFORMATION")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SET_INFORMATION")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJSetInformation {
            get {
                return this.irpMJSetInformationField;
            }
            set {
                this.irpMJSetInformationField = value;
            }
        }
        
        /// <summary>
        /// Serializes as IRP_MJ_QUERY_EA whatever the property is called, because the
        /// XmlElementAttribute supplies the element name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_QUERY_EA")]
        [DisplayAttribute(SingularNoun="IRP_MJ_QUERY_EA")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMYQueryEa {
            get {
                return this.irpMYQueryEaField;
            }
            set {
                this.irpMYQueryEaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SET_EA")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SET_EA")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJSetEa {
            get {
                return this.irpMJSetEaField;
            }
            set {
                this.irpMJSetEaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_FLUSH_BUFFERS")]
        [DisplayAttribute(SingularNoun="IRP_MJ_FLUSH_BUFFERS")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMjFlushBuffers {
            get {
                return this.irpMjFlushBuffersField;
            }
            set {
                this.irpMjFlushBuffersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_QUERY_VOLUME_INFORMATION")]
        [DisplayAttribute(SingularNoun="IRP_MJ_QUERY_VOLUME_INFORMATION")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJQueryVolumeInformation {
            get {
                return this.irpMJQueryVolumeInformationField;
            }
            set {
                this.irpMJQueryVolumeInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SET_VOLUME_INFORMATION")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SET_VOLUME_INFORMATION")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJSetVolumeInformation {
            get {
                return this.irpMJSetVolumeInformationField;
            }
            set {
                this.irpMJSetVolumeInformationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_DIRECTORY_CONTROL")]
        [DisplayAttribute(SingularNoun="IRP_MJ_DIRECTORY_CONTROL")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJDirectoryControl {
            get {
                return this.irpMJDirectoryControlField;
            }
            set {
                this.irpMJDirectoryControlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_FILE_SYSTEM_CONTROL")]
        [DisplayAttribute(SingularNoun="IRP_MJ_FILE_SYSTEM_CONTROL")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJFileSystemControl {
            get {
                return this.irpMJFileSystemControlField;
            }
            set {
                this.irpMJFileSystemControlField = value;
            }
        }
        
        /// <summary>
        /// Same pattern as the other IRP_MJ entries: nullable, shown through HexConverter in the
        /// grid, and read-only there while still settable by code and by the serializer.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_DEVICE_CONTROL")]
        [DisplayAttribute(SingularNoun="IRP_MJ_DEVICE_CONTROL")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJDeviceControl {
            get {
                return this.irpMJDeviceControlField;
            }
            set {
                this.irpMJDeviceControlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_INTERNAL_DEVICE_CONTROL")]
        [DisplayAttribute(SingularNoun="IRP_MJ_INTERNAL_DEVICE_CONTROL")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJInternalDeviceControl {
            get {
                return this.irpMJInternalDeviceControlField;
            }
            set {
                this.irpMJInternalDeviceControlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SHUTDOWN")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SHUTDOWN")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJShutdown {
            get {
                return this.irpMJShutdownField;
            }
            set {
                this.irpMJShutdownField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_LOCK_CONTROL")]
        [DisplayAttribute(SingularNoun="IRP_MJ_LOCK_CONTROL")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJLockControl {
            get {
                return this.irpMJLockControlField;
            }
            set {
                this.irpMJLockControlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_CLEANUP")]
        [DisplayAttribute(SingularNoun="IRP_MJ_CLEANUP")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJCleanup {
            get {
                return this.irpMJCleanupField;
            }
            set {
                this.irpMJCleanupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_CREATE_MAILSLOT")]
        [DisplayAttribute(SingularNoun="IRP_MJ_CREATE_MAILSLOT")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJCreateMailslot {
            get {
                return this.irpMJCreateMailslotField;
            }
            set {
                this.irpMJCreateMailslotField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_QUERY_SECURITY")]
        [DisplayAttribute(SingularNoun="IRP_MJ_QUERY_SECURITY")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJQuerySecurity {
            get {
                return this.irpMJQuerySecurityField;
            }
            set {
                this.irpMJQuerySecurityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SET_SECURITY")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SET_SECURITY")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJSetSecurity {
            get {
                return this.irpMJSetSecurityField;
            }
            set {
                this.irpMJSetSecurityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_POWER")]
        [DisplayAttribute(SingularNoun="IRP_MJ_POWER")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJPower {
            get {
                return this.irpMJPowerField;
            }
            set {
                this.irpMJPowerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SYSTEM_CONTROL")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SYSTEM_CONTROL")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJSystemControl {
            get {
                return this.irpMJSystemControlField;
            }
            set {
                this.irpMJSystemControlField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_DEVICE_CHANGE")]
        [DisplayAttribute(SingularNoun="IRP_MJ_DEVICE_CHANGE")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJDeviceChange {
            get {
                return this.irpMJDeviceChangeField;
            }
            set {
                this.irpMJDeviceChangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_QUERY_QUOTA")]
        [DisplayAttribute(SingularNoun="IRP_MJ_QUERY_QUOTA")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJQueryQuota {
            get {
                return this.irpMJQueryQuotaField;
            }
            set {
                this.irpMJQueryQuotaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_SET_QUOTA")]
        [DisplayAttribute(SingularNoun="IRP_MJ_SET_QUOTA")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJSetQuota {
            get {
                return this.irpMJSetQuotaField;
            }
            set {
                this.irpMJSetQuotaField = value;
            }
        }
        
        /// <summary>
        /// Last of the IRP_MJ block. A new entry needs its own field, an XmlElementAttribute name
        /// and the same display attributes to behave like the rest.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("IRP_MJ_PNP")]
        [DisplayAttribute(SingularNoun="IRP_MJ_PNP")]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.ComponentModel.TypeConverterAttribute(typeof(Quarizo.HexConverter))]
        [System.ComponentModel.EditorAttribute("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public System.Nullable<ulong> IrpMJPnp {
            get {
                return this.irpMJPnpField;
            }
            set {
                this.irpMJPnpField = value;
            }
        }
        
        /// <summary>
        /// The signature and certificate properties carry no ReadOnlyAttribute, DisplayAttribute or
        /// converter, so they use the grid's default handling for bool and string values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SignatureExists")]
        public System.Nullable<bool> SignatureExists {
            // Null here means no signature result was recorded. Callers should not treat it as
            // false.
            get {
                return this.signatureExistsField;
            }
            set {
                this.signatureExistsField = value;
            }
        }
        
        /// <summary>
        /// Nothing checks this value against SignatureExists. Consumers must handle every
        /// combination, such as SignatureVerified true with SignatureExists null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SignatureVerified")]
        public System.Nullable<bool> SignatureVerified {
            get {
                return this.signatureVerifiedField;
            }
            set {
                this.signatureVerifiedField = value;
            }
        }
        
        /// <summary>
        /// Free text that is stored and serialized unchanged. A null value is left out of the XML
        /// by XmlSerializer.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SignatureDescription")]
        public string SignatureDescription {
            get {
                return this.signatureDescriptionField;
            }
            set {
                this.signatureDescriptionField = value;
            }
        }
        
        /// <summary>
        /// CertificateSubject and CertificateIssuer are independent strings, so either one can be
        /// set without the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CertificateSubject")]
        public string CertificateSubject {
            get {
                return this.certificateSubjectField;
            }
            set {
                this.certificateSubjectField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CertificateIssuer")]
        public string CertificateIssuer {
            get {
                return this.certificateIssuerField;
            }
            set {
                this.certificateIssuerField = value;
            }
        }
        
        /// <summary>
        /// Hidden only in the grid context, and it has no ReadOnlyAttribute, unlike the driver
        /// fields above. PEInfo is nested as a child element named PEInfo, and a null value writes
        /// no element.
        /// </summary>
        [DisplayAttribute(Context="grid", Hide=true)]
        [System.Xml.Serialization.XmlElementAttribute("PEInfo")]
        public PEInfo PEInfo {
            get {
                return this.pEInfoField;
            }
            set {
                this.pEInfoField = value;
            }
        }
        
        
        /// <summary>
        /// XmlArray together with XmlArrayItem writes one StringList wrapper element that holds a
        /// string element for each entry. The XML layout therefore differs from DeviceItems, even
        /// though both members hold lists.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("string")]
        [DisplayAttribute(SingularNoun="Strings", Hide=true)]
        [System.ComponentModel.ReadOnlyAttribute(true)]
        [System.Xml.Serialization.XmlArray("StringList")]
        public ItemBase.StringList Strings {
            // Returns the stored list object itself, so callers that add to it change this item's
            // strings directly.
            get {
                return this.strings;
            }
            // Assigning a new list swaps the reference. A null value writes no StringList element
            // at all.
            set {
                this.strings = value;
            }
        }
    }
}
