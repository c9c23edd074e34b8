/*
 * Pairs a hash method name with its raw bytes for XML output, the method as an attribute and the
 * bytes as a value element, and renders both as text.
 */
using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Text;
using Quarizo.Model;

namespace Quarizo.Apollo
{
    public class HashInfo
    {
        #region Constants
        /// <summary>
        /// Method names intended for HashProvider; the type does not check that a provider matches
        /// either of them.
        /// </summary>
        public static readonly string Md5 = "md5";
        public static readonly string Sha1 = "sha1";
        #endregion

        #region Constructors...
        public HashInfo()
        { }

        /// <summary>
        /// Stores the given array itself, so later changes the caller makes to it show up in Hash.
        /// </summary>
        public HashInfo(string method, byte[] value)
        {
            this.hashProvider = method;
            this.hash = value;
        }
        #endregion
        #region Property Methods...
        [XmlAttribute("method")]
        [Display(SingularNoun = "Hash Provider")]
        public string HashProvider
        {
            get
            {
                return hashProvider;
            }
            set
            {
                hashProvider = value;
            }
        }

        [XmlElement("value")]
        [Display(SingularNoun = "Hash")]
        public byte[] Hash
        {
            get
            {
                return hash;
            }
            set
            {
                hash = value;
            }
        }


        #endregion
        #region String Methods...
        /// <summary>
        /// Formats each byte as two lowercase hex digits: method "md5" with bytes 0x0A, 0xFF gives
        /// "md5: 0aff", and a null Hash gives "md5: ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Hash != null)
            {
                foreach (byte b in this.Hash)
                {
                    sb.AppendFormat("{0:x2}", b);
                }
            }
            return string.Format("{0}: {1}", this.HashProvider, sb.ToString());
        }
        #endregion

        string hashProvider;
        byte[] hash;

    }
}
