/*
 * Carries a flat snapshot of host system details as plain strings for an entity: machine and host
 * names, OS, build, processor, user, domain, registration, install date, MAC and time zone. Every
 * public property reads and writes its own private field with no parsing, checks or conversion.
 * Values therefore come back exactly as they were supplied, and any property never set stays null.
 * The class attribute ties the type to an XSD data format whose element is w32system inside an
 * itemList container.
 */
using System.Xml.Schema;
using System.Xml.Serialization;

using Quarizo;
using Quarizo.Model;

namespace FirstResponse.Framework
{
    [XsdDataFormat("http://www.quarizo.com/schemas/mfr/","w32system", ContainerName="itemList")]
    public class SystemInfoItem : EntityBase
    {
        /// <summary>
        /// No member carries an XmlElement attribute, so an XmlSerializer would use the property
        /// names exactly as written as element names, including forms such as OS and MAC. Renaming
        /// a property changes that XML shape.
        /// </summary>
        public string directory
        {
            get { return this.sysDirectory; }
            set { this.sysDirectory = value; }
        }
        private string sysDirectory;

        public string machine
        {
            get { return this.sysMachineName; }
            set { this.sysMachineName = value; }
        }
        private string sysMachineName;

        /// <summary>
        /// Kept as text. No unit is applied or checked, so the string is whatever the source
        /// reported.
        /// </summary>
        public string workingSet
        {
            get { return this.sysWorkingSet; }
            set { this.sysWorkingSet = value; }
        }
        private string sysWorkingSet;

        public string uptime
        {
            get { return this.sysUptime; }
            set { this.sysUptime = value; }
        }
        private string sysUptime;

        public string OS
        {
            get { return this.sysOS; }
            set { this.sysOS = value; }
        }
        private string sysOS;

        public string hostname
        {
            get { return this.sysHostName; }
            set { this.sysHostName = value; }
        }
        private string sysHostName;

        /// <summary>
        /// This value, like uptime and installDate, is a string rather than a DateTime. No culture
        /// or format is imposed, and no parse can fail at this layer.
        /// </summary>
        public string date
        {
            get { return this.sysDate; }
            set { this.sysDate = value; }
        }
        private string sysDate;

        public string user
        {
            get { return this.sysUser; }
            set { this.sysUser = value; }
        }
        private string sysUser;

        public string domain
        {
            get { return this.sysDomain; }
            set { this.sysDomain = value; }
        }
        private string sysDomain;

        public string processor
        {
            get { return this.sysProcessor; }
            set { this.sysProcessor = value; }
        }
        private string sysProcessor;

        public string patchLevel
        {
            get { return this.sysPatchLevel; }
            set { this.sysPatchLevel = value; }
        }
        private string sysPatchLevel;

        public string buildNumber
        {
            get { return this.sysBuildNumber; }
            set { this.sysBuildNumber = value; }
        }
        private string sysBuildNumber;

        public string procType
        {
            get { return this.sysProcessorType; }
            set { this.sysProcessorType = value; }
        }
        private string sysProcessorType;

        public string productID
        {
            get { return this.sysProductID; }
            set { this.sysProductID = value; }
        }
        private string sysProductID;

        public string productName
        {
            get { return this.sysProductName; }
            set { this.sysProductName = value; }
        }
        private string sysProductName;

        public string regOrg
        {
            get { return this.sysRegOrg; }
            set { this.sysRegOrg = value; }
        }
        private string sysRegOrg;

        public string regOwner
        {
            get { return this.sysRegOwner; }
            set { this.sysRegOwner = value; }
        }
        private string sysRegOwner;

        public string installDate
        {
            get { return this.sysInstallDate; }
            set { this.sysInstallDate = value; }
        }
        private string sysInstallDate;

        /// <summary>
        /// Stored as one string, with its separators and letter case left as given.
        /// </summary>
        public string MAC
        {
            get { return this.sysMAC; }
            set { this.sysMAC = value; }
        }
        private string sysMAC;

        public string timezone
        {
            get { return this.sysTimeZone; }
            set { this.sysTimeZone = value; }
        }
        private string sysTimeZone;
    }
}
