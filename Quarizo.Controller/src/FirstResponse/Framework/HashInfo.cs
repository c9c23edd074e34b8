/*
 * Pairs a hash provider label with raw hash bytes and renders them together as "provider: hex".
 */
using System.Text;

namespace FirstResponse.Framework
{
    public class HashInfo
    {
        private string hashProvider;
        public string HashProvider
        {
            get { return this.hashProvider; }
            set { this.hashProvider = value; }
        }

        private byte[] hash;
        public byte[] Hash
        {
            get { return this.hash; }
            set { this.hash = value; }
        }

        public HashInfo()
        {
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits, so bytes 0x0A, 0xFF give "{HashProvider}:
        /// 0aff". A null Hash leaves only the label, the colon and the trailing space.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.Hash != null)
            {
                foreach (byte b in this.Hash)
                    sb.AppendFormat("{0:x2}", b);
            }
            return string.Format("{0}: {1}", this.HashProvider, sb.ToString());
        }
    }
}
