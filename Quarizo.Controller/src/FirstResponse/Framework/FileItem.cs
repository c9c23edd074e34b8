/*
 * Describes a file for XML exchange: its volume, timestamps, size, hashes and file-system streams,
 * with the path parts kept only in memory. The full path is stored in FullPath, but it reaches XML
 * only through Path, because FullPath, Drive, FilePath, FileName and FileExtension are all marked
 * XmlIgnore. Timestamps are kept as strings exactly as assigned, with no parsing or format check.
 */
using System.Xml.Serialization;
using System.IO;
using Quarizo;

namespace FirstResponse.Framework
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read FileStreamItem instances wherever a FileItem is
    /// declared.
    /// </summary>
    [XsdDataFormat("http://www.quarizo.com/schemas/mfr/", "w32files", ContainerName = "FileList")]
    [XmlInclude(typeof(FileStreamItem))]
    public class FileItem : EntityBase, Quarizo.Model.IFileItem
    {
        private VolumeInfo volumeInfo;
        private string fileCreated;
        private string fileModified;
        private string fileAccessed;
        /// <summary>
        /// Because this is a long field, SizeInBytes reads 0 until it is assigned.
        /// </summary>
        private long fileSize;
        private HashInfo hashInfo;
        /// <summary>
        /// Null until assigned, so readers of Streams must handle a null array as well as an empty
        /// one.
        /// </summary>
        private StreamItem[] streams;

        /// <summary>
        /// ExpandableObjectConverter lets a property grid expand VolumeInfo into its own properties
        /// instead of showing it as one string; HashInfo uses the same converter.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public VolumeInfo VolumeInfo
        {
            get { return volumeInfo; }
            set { volumeInfo = value; }
        }

        /// <summary>
        /// XmlIgnore keeps this and the next four path parts out of serialized XML. Nothing here
        /// derives them from FullPath, so each must be set on its own.
        /// </summary>
        [XmlIgnore]
        public string FullPath
        {
            get;
            set;
        }

        [XmlIgnore]
        public string Drive
        {
            get;
            set;
        }

        [XmlIgnore]
        public string FilePath
        {
            get;
            set;
        }

        [XmlIgnore]
        public string FileName
        {
            get;
            set;
        }

        [XmlIgnore]
        public string FileExtension
        {
            get;
            set;
        }

        /// <summary>
        /// Full path to an entity
        /// 
        /// Examples: c:\settings.ini, \\server\share\file.txt
        /// </summary>
        public string Path 
        {
            // Path has no storage of its own and reads and writes FullPath; it is the only
            // property that carries the full path into XML.
            get { return FullPath; }
            set { FullPath = value; }
        }

        /// <summary>
        /// Entity created timestamp
        /// </summary>
        public string Created
        {
            get
            {
                return fileCreated;
            }
            set
            {
                fileCreated = value;
            }
        }

        /// <summary>
        /// Entity modified timestamp
        /// </summary>
        public string Modified
        {
            get
            {
                return fileModified;
            }
            set
            {
                fileModified = value;
            }
        }

        /// <summary>
        /// Entity accessed timestamp
        /// 
        /// Timestamp is not guaranteed across all OS versions.
        /// </summary>
        public string Accessed
        {
            get
            {
                return fileAccessed;
            }
            set
            {
                fileAccessed = value;
            }
        }

        /// <summary>
        /// Entity size in bytes
        /// 
        /// Default is zero (0)
        /// </summary>
        public long SizeInBytes
        {
            get
            {
                return fileSize;
            }
            set
            {
                fileSize = value;
            }
        }

        /// <summary>
        /// Hash of file contents
        /// 
        /// Returns all hashes of the selected file
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public HashInfo HashInfo
        {
            get { return hashInfo; }
            set { hashInfo = value; }
        }

        /// <summary>
        /// Contains filesystem streams.
        /// </summary>
        public StreamItem[] Streams
        {
            get { return streams; }
            set { streams = value; }
        }
    }
}
