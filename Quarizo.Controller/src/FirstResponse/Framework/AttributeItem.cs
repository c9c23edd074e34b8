/*
 * Holds generic annotations attached to some other entity, each tagged with a container name, a
 * reference id and a modification time. The three subclasses carry one kind of payload each (an
 * integer flag, free text, or a local/remote file pair with a byte hash), and each `ToString`
 * prefixes the kind so mixed lists read clearly. `AttributeItemCollection` is a typed wrapper over
 * `CollectionBase`: every member forwards to the inner untyped `List`, and reads cast back to
 * `AttributeItem`.
 */
using System;
using System.Collections.Generic;
using FirstResponse.Framework;
using System.Xml.Serialization;

namespace FirstResponse.Framework
{
    public class AttributeItem : EntityBase
    {
        #region property methods

        string container;
        string referenceId;
        DateTime modified;

        public string Container
        {
            get { return container; }
            set { container = value; }
        }

        public string ReferenceId
        {
            get { return referenceId; }
            set { referenceId = value; }
        }

        public DateTime Modified
        {
            get { return modified; }
            set { modified = value; }
        }
        #endregion

    }

    public class FlagAttributeItem : AttributeItem
    {
        #region property methods

        int flagValue;

        public int FlagValue
        {
            get { return flagValue; }
            set { flagValue = value; }
        }
        #endregion

        public override string ToString()
        {
            // Convert.ToString on an int gives its decimal text, so a flag of 7 shows as "Flag:
            // 7".
            return "Flag: " + Convert.ToString(FlagValue);
        }

    }

    public class NoteAttributeItem : AttributeItem
    {
        #region property methods

        string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion

        public override string ToString()
        {
            // A null Text concatenates as empty, giving just "Note: ".
            return "Note: " + Text;
        }

    }


    public class FileAttributeItem : AttributeItem
    {
        #region properties

        string localPath;
        string remotePath;

        byte[] hashAtDownloadTime;

        public string LocalPath
        {
            get { return localPath; }
            set { localPath = value; }
        }

        public string RemotePath
        {
            get { return remotePath; }
            set { remotePath = value; }
        }

        /// <summary>
        /// The getter hands back the stored array itself, so a caller that changes its bytes
        /// changes this item's hash.
        /// </summary>
        public byte[] HashAtDownloadTime
        {
            get { return hashAtDownloadTime; }
            set { hashAtDownloadTime = value; }
        }
        #endregion

        public override string ToString()
        {
            // A null path prints as empty quotes, e.g. File: Local:"" (Remote:"x").
            return String.Format("File: Local:\"{0}\" (Remote:\"{1}\")", LocalPath, remotePath);
        }

    }

    public class AttributeItemCollection : System.Collections.CollectionBase
    {

        public AttributeItem this[int index]
        {
            get
            {
                // The cast fails with InvalidCastException if a non-AttributeItem reached the
                // inner list through the untyped IList interface that CollectionBase exposes.
                return (AttributeItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Matching uses the items' own Equals through the inner list, as does IndexOf and Remove.
        /// </summary>
        public bool Contains(AttributeItem value)
        {
            return List.Contains(value);
        }

        public void Add(AttributeItem value)
        {
            List.Add(value);
        }
        public void Remove(AttributeItem value)
        {
            List.Remove(value);
        }

        public void Insert(int index, AttributeItem value)
        {
            List.Insert(index, value);
        }

        public void CopyTo(Array array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(AttributeItem value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Exposes the inner list's lock object so callers can lock one shared object around
        /// multi-step changes.
        /// </summary>
        public object SyncRoot
        {
            get { return List.SyncRoot; }
        }
    }
}
