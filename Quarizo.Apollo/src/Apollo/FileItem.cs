/*
 * Holds the record for one file as a plain settable data object: location strings, size, two sets
 * of timestamps, attributes, owner details, inode, a list of stream items, a PEInfo object,
 * entropy peaks and a string list. It derives from HashItem and implements IFileItem. Apart from
 * Path, which returns FullPath, each property only stores or returns a value. The XML attributes
 * fix the element names used when the item is serialized, and the Display and ReadOnly attributes
 * supply labels and visibility for property views and grids.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.IO;
using Quarizo.Model;
using System.Collections.Generic;

namespace Quarizo.Apollo
{
    [XsdDataFormat(
        "http://schemas.quarizo.com/2010/09/", 
        "mir.w32files", 
        ContainerName= "itemList", 
        Priority=0,
        MemberOf = "ResultDataOnly"
    )]
	public class FileItem : HashItem, IFileItem
	{
        #region Fields
        /// <summary>
        /// Backing fields for the explicit properties below; the value-type ones are nullable so a
        /// property can be left unset instead of reading as zero or the minimum date.
        /// </summary>
        string devicePath;
        Int64? fileSize;
        DateTime? created;
        DateTime? modified;
        DateTime? accessed;
        DateTime? changed;
        FileAttributes? fileAttributes;
        UInt64? inode;
        List<StreamItem> streams;
        PEInfo peInfo;
        /// <summary>
        /// The entropy peaks are plain doubles, not nullable, so an item whose peaks were never set
        /// reports 0.0 rather than no value.
        /// </summary>
        double peakEntropy = 0.0;
        double peakCodeEntropy = 0.0;
        #endregion
        #region Constructors...
        public FileItem()
        { }
        #endregion

        #region Property Methods...
        [Display(SingularNoun="Device Path")]
		[ReadOnly(true)]
        public string DevicePath
        {
            get
            {
                return devicePath;
            }
            set
            {
                devicePath = value;
            }
        }

        /// <summary>
        /// FullPath, Drive, FilePath, FileName and FileExtension are stored independently and
        /// nothing here derives one from another, so whoever fills the item must keep them
        /// consistent.
        /// </summary>
        string fullPath; 
		[Display(SingularNoun="Full Path")]
        [ReadOnly(true)]
        public String FullPath
        { get{return fullPath;} set{fullPath = value;} } 

        string drive;
		[Display(SingularNoun="Drive")]
        [ReadOnly(true)]
        public String Drive
        { get { return drive; } set { drive = value; } }

		string filePath;
		[Display(SingularNoun="File Path")]
        [ReadOnly(true)]
        public String FilePath
        { get { return filePath; } set { filePath = value; } }

		string fileName;
		[Display(SingularNoun="File Name")]
        [ReadOnly(true)]
        public String FileName
        { get { return fileName; } set { fileName = value; } }

		string fileExtension;
		[Display(SingularNoun="Extension")]
        [ReadOnly(true)]
        public String FileExtension
        { get { return fileExtension; } set { fileExtension = value; } }

        /// <summary>
        /// Read-only alias of FullPath; with no setter and with XmlIgnore it is not written as its
        /// own element, so FullPath alone carries the value in XML.
        /// </summary>
        [Display(SingularNoun="Path", Hide=true)]
        [XmlElement("FullPath")]
        [ReadOnly(true)]
        [XmlIgnore]
        public string Path
        {
            get
            {
                return FullPath;
            }
        }

		[ReadOnly(true)]
		[Display(SingularNoun="Size (in Bytes)")]
        public Int64? SizeInBytes
        { get { return fileSize; } set { fileSize = value; } }

		[ReadOnly(true)]
		[Display(SingularNoun="Created")]
        public DateTime? Created
        { get { return created; } set { created = value; } }

		[Display(SingularNoun="Modified")]
		[ReadOnly(true)]
        public DateTime? Modified
        { get { return modified; } set { modified = value; } }

		[Display(SingularNoun="Accessed")]
		[ReadOnly(true)]
        public DateTime? Accessed
        { get { return accessed; } set { accessed = value; } }

		/// <summary>
		/// Shown as Entry Modified; these four timestamps use backing fields, while the Filename*
		/// properties that follow are a separate group of auto-properties with their own values.
		/// </summary>
		[ReadOnly(true)]
		[Display(SingularNoun="Entry Modified")]
        public DateTime? Changed
        { get { return changed; } set { changed = value; } }

		[ReadOnly(true)]
		[Display(SingularNoun="Filename Created")]
        public DateTime? FilenameCreated
        { get; set; }

		[Display(SingularNoun="Filename Modified")]
		[ReadOnly(true)]
		public DateTime? FilenameModified
        { get; set; }

		[Display(SingularNoun="Filename Accessed")]
		[ReadOnly(true)]
		public DateTime? FilenameAccessed
        { get; set; }

		[ReadOnly(true)]
		[Display(SingularNoun="Filename Changed")]
		public DateTime? FilenameChanged
        { get; set; }

        [ReadOnly(true)]
		[Display(SingularNoun="Attributes")]
		public FileAttributes? FileAttributes
        { get { return fileAttributes; } set { fileAttributes = value; } }


        /// <summary>
        /// The XmlElement names differ from two of the property names, so SID is written as
        /// SecurityID and SIDType as SecurityType.
        /// </summary>
        [XmlElement("Username")]
		[Display(SingularNoun="Username")]
        public string Username
        { get; set; }

        [XmlElement("SecurityID")]
		[Display(SingularNoun="Security ID (SID)")]
        public string SID
        { get; set; }

        [XmlElement("SecurityType")]
		[Display(SingularNoun="SID Type")]
        public UserItem.SIDTypes? SIDType
        { get; set; }

        /// <summary>
        /// Two Display attributes: one hides the inode in the grid context, the other, with no
        /// context, sets its label.
        /// </summary>
        [Display(Context="grid", Hide=true)]
		[ReadOnly(true)]
        [Display(SingularNoun="Inode")]
        public UInt64? INode
        {
            get
            {
                return inode;
            }
            set
            {
                inode = value;
            }
        }

        /// <summary>
        /// Serialized as a StreamList element with one Stream child per entry; the list is not
        /// created here, so it stays null until assigned.
        /// </summary>
        [ReadOnly(true)]
        [Display(SingularNoun="Streams", Hide = true)]
        [Display(Context = "grid", Hide=true)]
        [XmlArray("StreamList")]
        [XmlArrayItem("Stream")]
        public List<StreamItem> Streams
        {
            get
            {
                return streams;
            }
            set
            {
                streams = value;
            }
        }

        /// <summary>
        /// ExpandableObjectConverter lets a property grid show PEInfo's own properties as an
        /// expandable node.
        /// </summary>
        [Display(SingularNoun="PE Info", Hide=true)]
        [ReadOnly(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Display(Context="grid", Hide=true)]
        public PEInfo PEInfo
        {
            get
            {
                return peInfo;
            }
            set
            {
                peInfo = value;
            }
        }

		[Display(SingularNoun="Peak Entropy")]
		[ReadOnly(true)]
		[Display(Context = "grid")]
        public double PeakEntropy
        {
            get
            {
                return peakEntropy;
            }
            set
            {
                peakEntropy = value;
            }
        }


		[Display(SingularNoun="Peak Code Entropy")]
		[ReadOnly(true)]
		[Display(Context = "grid")]
        public double PeakCodeEntropy
        {
            get
            {
                return peakCodeEntropy;
            }
            set
            {
                peakCodeEntropy = value;
            }
        }

        /// <summary>
        /// Written as StringList with one string child per entry; like Streams, it starts out null.
        /// </summary>
        [Display(SingularNoun="Strings", Hide=true)]
        [ReadOnly(true)]
        [XmlArray("StringList")]
        [XmlArrayItem("string")]
        public ItemBase.StringList Strings
        { get; set; }

		#endregion
	}

}
