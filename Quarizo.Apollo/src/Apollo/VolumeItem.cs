/*
 * Holds one volume's description: identity strings, a type code, file-system name and flags,
 * allocation geometry, creation time and mount state. Each value is exposed through a get/set
 * property with a display label and ReadOnly(true). The first three properties have no XmlElement
 * attribute, so they serialize under their own property names. The rest use explicit names,
 * several shorter than the property: VolumeType becomes "Type" and VolumeSerialNumber becomes
 * "SerialNumber". The two nested enums define the values stored in FileSystemFlags and VolumeType.
 * No size or free-space figure is stored; such figures have to be derived from the allocation
 * fields.
 */
using System;

namespace Quarizo.Apollo
{
    [Quarizo.XsdDataFormat("http://schemas.quarizo.com/2010/09/",
        "mir.w32volumes", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class VolumeItem : Quarizo.Apollo.ItemBase
    {
        private System.String volumeName;
        private System.String devicePath;
        private System.String driveLetter;

        /// <summary>
        /// Not nullable, so an unset volume type reads as 0, which is DRIVE_UNKNOWN. It cannot be
        /// told apart from a type that was reported as unknown.
        /// </summary>
        private VolumeTypeEnum volumeType;
        private System.String name;
        private System.Int64 volumeSerialNumber;
        /// <summary>
        /// Not nullable, so an unset value means no flags (0), which matches none of the named
        /// members.
        /// </summary>
        private VolumeFileSystemFlags volumeFileSystemFlags;
        private System.String volumeFileSystemName;

        /// <summary>
        /// Capacity in bytes is units times SectorsPerAllocationUnit times BytesPerSector. For
        /// example, 1,000,000 units of 8 sectors of 512 bytes gives 4,096,000,000 bytes, which
        /// exceeds Int32.MaxValue, so the product must be formed in Int64. Free space follows the
        /// same way from ActualAvailableAllocationUnits.
        /// </summary>
        private System.Int64 volumeActualAvailableAllocationUnits;
        private System.Int64 volumeTotalAllocationUnits;
        /// <summary>
        /// These two sizes are Int32. Their product per unit (8 × 512 = 4096 in the example above)
        /// stays small, but multiplying it by the Int64 unit counts must happen in Int64.
        /// </summary>
        private System.Int32 volumeBytesPerSector;
        private System.Int32 volumeSectorsPerAllocationUnit;
        /// <summary>
        /// Null means no creation time was set, as distinct from DateTime.MinValue.
        /// </summary>
        private Nullable<System.DateTime> volumeCreationTime;
        /// <summary>
        /// Three states: mounted, not mounted, or null when mount state was never set.
        /// </summary>
        private Nullable<System.Boolean> isVolumeMounted;

        /// <summary>
        /// No XmlElement attribute, so this and the next two properties serialize as VolumeName,
        /// DevicePath and DriveLetter.
        /// </summary>
        [Quarizo.DisplayAttribute(SingularNoun = "Volume Name")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String VolumeName
        {
            get { return this.volumeName; }
            set { this.volumeName = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Device Path")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String DevicePath
        {
            get { return this.devicePath; }
            set { this.devicePath = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Drive Letter")]
        [System.ComponentModel.ReadOnly(true)]
        public System.String DriveLetter
        {
            get { return this.driveLetter; }
            set { this.driveLetter = value; }
        }

        /// <summary>
        /// Serialized under the name "Type". XmlSerializer emits the member name, such as
        /// DRIVE_FIXED, rather than the number 3.
        /// </summary>
        [Quarizo.DisplayAttribute(SingularNoun = "Volume Type")]		
        [System.Xml.Serialization.XmlElement("Type")]		
        [System.ComponentModel.ReadOnly(true)]
        public VolumeTypeEnum VolumeType
        {
            get { return this.volumeType; }
            set { this.volumeType = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Name")]		
        [System.Xml.Serialization.XmlElement("Name")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Serial Number")]		
        [System.Xml.Serialization.XmlElement("SerialNumber")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 VolumeSerialNumber
        {
            get { return this.volumeSerialNumber; }
            set { this.volumeSerialNumber = value; }
        }

        /// <summary>
        /// A Flags enum is written as space-separated member names. For example, 0x7 becomes
        /// "FILE_CASE_SENSITIVE_SEARCH FILE_CASE_PRESERVED_NAMES FILE_UNICODE_ON_DISK", and reading
        /// that text rebuilds 0x7.
        /// </summary>
        [Quarizo.DisplayAttribute(SingularNoun = "File System Flags")]		
        [System.Xml.Serialization.XmlElement("FileSystemFlags")]		
        [System.ComponentModel.ReadOnly(true)]
        public VolumeFileSystemFlags FileSystemFlags
        {
            get { return this.volumeFileSystemFlags; }
            set { this.volumeFileSystemFlags = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "File System Name")]		
        [System.Xml.Serialization.XmlElement("FileSystemName")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.String FileSystemName
        {
            get { return this.volumeFileSystemName; }
            set { this.volumeFileSystemName = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Actual Available Allocation Units")]		
        [System.Xml.Serialization.XmlElement("ActualAvailableAllocationUnits")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 ActualAvailableAllocationUnits
        {
            get { return this.volumeActualAvailableAllocationUnits; }
            set { this.volumeActualAvailableAllocationUnits = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Total Allocation Units")]		
        [System.Xml.Serialization.XmlElement("TotalAllocationUnits")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.Int64 TotalAllocationUnits
        {
            get { return this.volumeTotalAllocationUnits; }
            set { this.volumeTotalAllocationUnits = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Bytes per Sector")]		
        [System.Xml.Serialization.XmlElement("BytesPerSector")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.Int32 BytesPerSector
        {
            get { return this.volumeBytesPerSector; }
            set { this.volumeBytesPerSector = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Sectors per Allocation Unit")]		
        [System.Xml.Serialization.XmlElement("SectorsPerAllocationUnit")]		
        [System.ComponentModel.ReadOnly(true)]
        public System.Int32 SectorsPerAllocationUnit
        {
            get { return this.volumeSectorsPerAllocationUnit; }
            set { this.volumeSectorsPerAllocationUnit = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Creation Time")]		
        [System.Xml.Serialization.XmlElement("CreationTime")]		
        [System.ComponentModel.ReadOnly(true)]
        public Nullable<System.DateTime> CreationTime
        {
            get { return this.volumeCreationTime; }
            set { this.volumeCreationTime = value; }
        }

        [Quarizo.DisplayAttribute(SingularNoun = "Is Mounted")]		
        [System.Xml.Serialization.XmlElement("IsMounted")]		
        [System.ComponentModel.ReadOnly(true)]
        public Nullable<System.Boolean> IsMounted
        {
            get { return this.isVolumeMounted; }
            set { this.isVolumeMounted = value; }
        }

        /// <summary>
        /// Each member is a single bit, so values combine with | and are tested with &amp;. Bits
        /// 0x200 through 0x4000 and all bits above 0x80000 have no member here, so those bits have
        /// no name in this enum.
        /// </summary>
        [System.FlagsAttribute()]
        public enum VolumeFileSystemFlags
        {
            FILE_CASE_SENSITIVE_SEARCH = 0x00000001,

            FILE_CASE_PRESERVED_NAMES = 0x00000002,

            FILE_UNICODE_ON_DISK = 0x00000004,

            FILE_PERSISTENT_ACLS = 0x00000008,

            FILE_FILE_COMPRESSION = 0x00000010,

            FILE_VOLUME_QUOTAS = 0x00000020,

            FILE_SUPPORTS_SPARSE_FILES = 0x00000040,

            FILE_SUPPORTS_REPARSE_POINTS = 0x00000080,

            FILE_SUPPORTS_REMOTE_STORAGE = 0x00000100,

            FILE_VOLUME_IS_COMPRESSED = 0x00008000,

            FILE_SUPPORTS_OBJECT_IDS = 0x00010000,

            FILE_SUPPORTS_ENCRYPTION = 0x00020000,

            FILE_NAMED_STREAMS = 0x00040000,

            FILE_READ_ONLY_VOLUME = 0x00080000,
        }

        /// <summary>
        /// Unlike the flags enum, these values are mutually exclusive: VolumeType holds exactly one
        /// of them. DRIVE_UNKNOWN, at 0, is what an unset field reads as.
        /// </summary>
        public enum VolumeTypeEnum
        {
            /// <summary>
            /// The drive type cannot be determined.
            /// </summary>
            DRIVE_UNKNOWN = 0,
            /// <summary>
            /// The root path is invalid; for example, there is no volume mounted at the specified path.
            /// </summary>
            DRIVE_NO_ROOT_DIR = 1,
            /// <summary>
            /// The drive has removable media; for example, a floppy drive, thumb drive, or flash card reader. 
            /// </summary>
            DRIVE_REMOVABLE = 2,
            /// <summary>
            /// The drive has fixed media; for example, a hard disk drive or flash drive. 
            /// </summary>
            DRIVE_FIXED = 3,
            /// <summary>
            /// The drive is a remote (network) drive.
            /// </summary>
            DRIVE_REMOTE = 4,
            /// <summary>
            /// The drive is a CD-ROM drive.
            /// </summary>
            DRIVE_CDROM = 5,
            /// <summary>
            /// The drive is a RAM disk.
            /// </summary>
            DRIVE_RAMDISK = 6,
        }

    }
}
