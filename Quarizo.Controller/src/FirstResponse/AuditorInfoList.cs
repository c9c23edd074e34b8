/*
 * Holds an array of AuditorInfo objects and turns it into a string array of their AuditorName
 * values, in the same order as the array.
 */
using FirstResponse.Framework;
using System.Collections;

namespace FirstResponse
{
    public class AuditorInfoList
    {
        public AuditorInfoList()
        {
        }

        private AuditorInfo[] auditorInfos;
        public AuditorInfo[] AuditorInfos
        {
            get { return this.auditorInfos; }
            set { this.auditorInfos = value; }
        }

        /// <summary>
        /// AuditorInfos must be set before this is called. An empty array gives an empty string
        /// array.
        /// </summary>
        public string[] GetAuditorNames()
        {
            ArrayList al = new ArrayList();
            foreach (AuditorInfo info in this.auditorInfos)
            {
                al.Add(info.AuditorName);
            }
            return (string[])al.ToArray(typeof(string));
        }

    }
}
