/*
 * Describes a file-system volume: its name, serial number, file-system name and raw flag bits. The
 * Flags property casts those bits to VolumeInfoFlags so they can be tested by name. ToString joins
 * all four fields into one line for display.
 */
using System;
using System.Text;

namespace FirstResponse.Framework
{
    public class VolumeInfo
    {
        private String volumeName;
        private UInt32 volumeSerialNumber;
        private UInt32 fileSystemFlags;
        private String fileSystemName;

        /// <summary>
        /// Because of [Flags], members combine bitwise, and any bits not named here are kept when a
        /// raw value is cast to this enum.
        /// </summary>
        [Flags]
        public enum VolumeInfoFlags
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
            FILE_READ_ONLY_VOLUME = 0x00080000
        };

        public VolumeInfo() { }

        public String VolumeName
        {
            get { return volumeName; }
            set { volumeName = value; }
        }

        public UInt32 VolumeSerialNumber
        {
            get { return volumeSerialNumber; }
            set { volumeSerialNumber = value; }
        }

        public UInt32 FileSystemFlags
        {
            get { return fileSystemFlags; }
            set { fileSystemFlags = value; }
        }

        public String FileSystemName
        {
            get { return fileSystemName; }
            set { fileSystemName = value; }
        }

        public VolumeInfoFlags Flags
        {
            // There is no range check on the cast. For example, a raw value of 0x3 reads back as
            // FILE_CASE_SENSITIVE_SEARCH combined with FILE_CASE_PRESERVED_NAMES.
            get { return (VolumeInfoFlags)fileSystemFlags; }
        }

        /// <summary>
        /// For file system "N", volume "V", serial 10 and flags 0x2F, the result is N Volume "V" SN
        /// 10 (Flags 2f). The serial prints in decimal, the flags in lowercase hex without a 0x
        /// prefix, and null names print as empty text.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}", FileSystemName);
            sb.AppendFormat(" Volume \"{0}\"", VolumeName);
            sb.AppendFormat(" SN {0}", VolumeSerialNumber);
            sb.AppendFormat(" (Flags {0:x})", FileSystemFlags);

            return sb.ToString();
        }
    }
}
