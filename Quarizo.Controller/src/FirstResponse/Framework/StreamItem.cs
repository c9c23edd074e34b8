/*
 * Describes a run of bytes known by its length and optional offset, where each subclass decides
 * whether and how the bytes can be loaded into Data. FileStreamItem reads them from a file path.
 * AlternateDataStreamItem reports that it cannot load, so the LoadData it inherits does nothing.
 * Callers set Path and Length, call LoadData, then read Data.
 */
using System.IO;
using System.ComponentModel.Design;
using System.Windows;
using System.Xml.XPath;

using Quarizo;

namespace FirstResponse.Framework
{
    public abstract class StreamItem : EntityBase
    {
        public abstract bool CanLoadData { get; }
        public abstract void LoadData();
        #region Fields
        /// <summary>
        /// Length and Offset are plain stored values set by the caller; nothing here measures the
        /// file to fill them in.
        /// </summary>
        long length, offset;
        byte[] data;
        #endregion

        #region Constructors
        public StreamItem()
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Length of the stream.
        /// </summary>
        public long Length
        {
            get { return length; }
            set { length = value; }
        }
        /// <summary>
        /// Offset of the stream, if multiple files/DataStreams are appended into a bin file.
        /// </summary>
        public long Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// This is the raw data of the stream.
        /// Works the same as file but with a possible offset.
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }
        
        #endregion

    }

    public class FileStreamItem : StreamItem
    {
        string path;

        #region Constructors
        public FileStreamItem()
        {

        }
        #endregion

        /// <summary>
        /// Path of the file.
        /// </summary>
        public string Path
        {
            get { return path; }
            set { path = value; }
        }


        public override bool CanLoadData
        {
            get
            {
                // Length must fit the int cast in LoadData; e.g. a Length of 3,000,000,000 exceeds
                // int.MaxValue (2,147,483,647), so this is false even when the file exists.
                return System.IO.File.Exists(Path) && Length < int.MaxValue;
            }
        }

        public override void LoadData()
        {
            // When the file is missing or Length is too large, Data keeps whatever it held before.
            if (!CanLoadData)
            {
                return;
            }
            using (BinaryReader b = new BinaryReader(File.OpenRead(Path)))
            {
                // Reads from the start of the file; if the file is shorter than Length, ReadBytes
                // returns only the bytes available, so Data.Length can be smaller than Length.
                Data = b.ReadBytes((int)Length);
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1} bytes)", path, Length);
        }

    }

    public class AlternateDataStreamItem : FileStreamItem
    {
        string shortStreamName = string.Empty;

        #region Constructors
        public AlternateDataStreamItem()
        {
        }
        #endregion

        public string ShortStreamName { get { return shortStreamName; } set { shortStreamName = value; } }

        public override string ToString()
        {
            return string.Format("{0} ({1} bytes)", ShortStreamName, Length);
        }

        /// <summary>
        /// Always false, so the inherited LoadData returns at once and Data is never filled from
        /// disk for this type.
        /// </summary>
        public override bool CanLoadData
        {
            get { return false; }
        }


    }

}
