/*
 * Describes one disk as a read-only result item: its name, an optional size and a list of
 * partitions. Each partition carries a number, an optional offset and length, and a type code.
 * Each partition also carries its own item identifier and creation time. The attributes mark every
 * value read-only for display and set the XML element names used when the list is serialized.
 * PartitionInfo.ToString combines number, type and formatted length into a single label.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Apollo
{
    [Display(SingularNoun = "Disk")]
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32disks", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class DiskItem : ItemBase
    {
        /// <summary>
        /// Null until set, because nothing in this class assigns a default name.
        /// </summary>
        private string diskName;

        [Display(SingularNoun = "Disk Name")]
        [ReadOnly(true)]
        public string DiskName
        {
            get { return diskName; }
            set { diskName = value; }
        }

        /// <summary>
        /// Starts null, so a disk whose size was never set carries no size value rather than zero.
        /// </summary>
        private ulong? diskSize = null;

        [Display(SingularNoun = "Disk Size")]
        [ReadOnly(true)]
        public ulong? DiskSize
        {
            get { return diskSize; }
            set { diskSize = value; }
        }

        /// <summary>
        /// Not initialized here, so the list stays null until assigned and callers must check
        /// before iterating; it serializes as a PartitionList element holding one Partition element
        /// per entry.
        /// </summary>
        private List<PartitionInfo> partitionList;

        [XmlArray("PartitionList")]
        [XmlArrayItem("Partition")]
        [ReadOnly(true)]
        [Display(SingularNoun = "PartitionList", Hide = true)]
        public List<PartitionInfo> PartitionList
        {
            get { return partitionList; }
            set { partitionList = value; }
        }

        /// <summary>
        /// Implements IItem directly rather than deriving from ItemBase, so it declares its own
        /// ItemId and ItemGenerated members below.
        /// </summary>
        public class PartitionInfo : IItem
        {
            private int partitionNumber;

            [Display(SingularNoun = "Partition Number")]
            [ReadOnly(true)]
            public int PartitionNumber
            {
                get { return partitionNumber; }
                set { partitionNumber = value; }
            }

            /// <summary>
            /// Nullable like the length, so a partition can be listed without a known position.
            /// </summary>
            private ulong? partitionOffset;

            [Display(SingularNoun = "Partition Offset")]
            [ReadOnly(true)]
            public ulong? PartitionOffset
            {
                get { return partitionOffset; }
                set { partitionOffset = value; }
            }

            private ulong? partitionLength;

            [Display(SingularNoun = "Partition Length")]
            [ReadOnly(true)]
            public ulong? PartitionLength
            {
                get { return partitionLength; }
                set { partitionLength = value; }
            }

            private PartitionType partitionType;

            [Display(SingularNoun = "Partition Type")]
            [ReadOnly(true)]
            public PartitionType PartitionType
            {
                get { return partitionType; }
                set { partitionType = value; }
            }

            /// <summary>
            /// Each new instance gets a fresh GUID string at construction; when the object is read
            /// from XML, the "uid" attribute replaces it through the setter.
            /// </summary>
            private string itemId = Guid.NewGuid().ToString();

            /// <summary>
            /// Identifier for the element.
            /// </summary>
            [XmlAttribute("uid")]
            [SearchTerm(Keyword = "uid")]
            [ReadOnly(true)]
            [Browsable(false)]
            [Display(Context = "grid", Hide = true)]
            [Display(SingularNoun = "ItemId", Hide = true)]
            virtual public string ItemId
            {
                get { return itemId; }
                set { itemId = value; }
            }

            /// <summary>
            /// Holds DateTime.MinValue until something assigns it; the "created" attribute fills it
            /// on deserialization.
            /// </summary>
            private DateTime itemCreated;

            [ReadOnly(true)]
            [XmlAttribute("created")]
            [SearchTerm(Keyword = "created")]
            [Display(SingularNoun = "Item Generated", Hide = true)]
            [Display(Context = "grid", Hide = true)]
            virtual public DateTime ItemGenerated
            {
                get { return itemCreated; }
                set { itemCreated = value; }
            }

            /// <summary>
            /// Example: number 2, type PARTITION_IFS and no length gives "2: PARTITION_IFS",
            /// because string.Format writes a null argument as an empty string; with a length, the
            /// formatted size is appended in square brackets.
            /// </summary>
            public override string ToString()
            {
                string sizeDetail = null;
                if (PartitionLength.HasValue)
                    sizeDetail = " [" + Describe.AutoFormatSizeInBytes(PartitionLength.Value) + "]";
                return string.Format("{0}: {1}{2}", PartitionNumber, PartitionType, sizeDetail);
            }
        }

        /// <summary>
        /// Names the numeric partition type codes; a PartitionType holding a number that isn't
        /// listed keeps that number, and ToString then prints the number instead of a name.
        /// </summary>
        public enum PartitionType
        {
            PARTITION_ENTRY_UNUSED = 0x00,
            PARTITION_FAT_12 = 0x01,
            PARTITION_XENIX_1 = 0x02,
            PARTITION_XENIX_2 = 0x03,
            PARTITION_FAT_16 = 0x04,
            PARTITION_EXTENDED = 0x05,
            PARTITION_HUGE = 0x06,
            PARTITION_IFS = 0x07,
            PARTITION_OS2BOOTMGR = 0x0A,
            PARTITION_FAT32 = 0x0B,
            PARTITION_FAT32_XINT13 = 0x0C,
            PARTITION_XINT13 = 0x0E,
            PARTITION_XINT13_EXTENDED = 0x0F,
            PARTITION_PREP = 0x41,
            PARTITION_LDM = 0x42, // Logical Disk Manager/Dynanic Disks
            PARTITION_UNIX = 0x63, // SCO Unix, GNU Mach, GNU Hurd (0x63)
            VALID_NTFT = 0xC0,
            PARTITION_NTFT = 0x80,
            UNKNOWN = 0x81
        }
    }
}
