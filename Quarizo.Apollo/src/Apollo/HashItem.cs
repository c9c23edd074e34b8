using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;

namespace Quarizo.Apollo
{
    /// <summary>
    /// This is a datatype model for objects "data.hashlist" for version Unknown.
    /// </summary>

    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "hashlist", ContainerName = "itemList")]
    public class HashItem : ItemBase
    {

         
           
        /// <summary>
        /// Read and written as the "Md5sum" element. An absent element leaves the field null.
        /// </summary>
        private ItemBase.Md5HashSum md5Sum;
          /// <summary>
          /// Gets or sets the md5sum.
          /// </summary>

             
            [ReadOnly(true)]
            [XmlElement("Md5sum")]
 public ItemBase.Md5HashSum Md5Sum
        {
            get { return this.md5Sum; }
            set { this.md5Sum = value; }
        }
        
           
        /// <summary>
        /// Read and written as the "Sha1sum" element. An absent element leaves the field null; each
        /// hash is independent, so any of the three may be missing.
        /// </summary>
        private ItemBase.Sha1HashSum sha1Sum;
          /// <summary>
          /// Gets or sets the sha1sum.
          /// </summary>

             
            [XmlElement("Sha1sum")]
            [ReadOnly(true)]
 public ItemBase.Sha1HashSum Sha1Sum
        {
            get { return this.sha1Sum; }
            set { this.sha1Sum = value; }
        }
        
           
        /// <summary>
        /// Read and written as the "Sha256sum" element. Capitalization must match exactly, because
        /// XML element names are case-sensitive.
        /// </summary>
        private ItemBase.Sha256HashSum sha256Sum;
          /// <summary>
          /// Gets or sets the sha256sum.
          /// </summary>

             
            [XmlElement("Sha256sum")]
            [ReadOnly(true)]
 public ItemBase.Sha256HashSum Sha256Sum
        {
            get { return this.sha256Sum; }
            set { this.sha256Sum = value; }
        }
     
    }

}
