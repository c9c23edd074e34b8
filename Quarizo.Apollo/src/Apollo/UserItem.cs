/*
 * Holds one user-account record as get/set properties, each mapped to an XML element name and
 * given a display label. Unlike the event-log and volume items, no property here carries
 * ReadOnly(true), so editors built on the component model treat these fields as editable. The SID
 * type, last login and the three flags are nullable, so "not set" stays distinct from false or a
 * default date. UserPasswordAge is a plain TimeSpan and reads as zero when unset. The nested
 * SIDTypes enum defines the values SIDType can hold.
 */
using System;

namespace Quarizo.Apollo
{
    [Quarizo.XsdDataFormat("http://schemas.quarizo.com/2010/09/",
        "mir.w32useraccounts", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class UserItem : Quarizo.Apollo.ItemBase
    {
        private System.String username;
        private System.String fullname;
        private System.String description;
        /// <summary>
        /// Null until assigned, so callers reading GroupNames must allow for a missing list as well
        /// as an empty one.
        /// </summary>
        private Quarizo.Apollo.ItemBase.StringList groupList;
        private System.String sid;
        private Nullable<SIDTypes> sidType;
        private Nullable<System.DateTime> lastLogin;
        private Nullable<System.Boolean> disabled;
        private Nullable<System.Boolean> lockedOut;
        private Nullable<System.Boolean> passwordRequired;
        private System.TimeSpan userPasswordAge;
        private System.String homeDirectory;
        private System.String scriptPath;

        /// <summary>
        /// Property UserName maps to element "Username", with different casing. The XML names, not
        /// the property names, are what incoming data must match.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Username")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Username")]
        public System.String UserName
        {
            get { return this.username; }
            set { this.username = value; }
        }

        [System.Xml.Serialization.XmlElement("fullname")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Full Name")]
        public System.String FullName
        {
            get { return this.fullname; }
            set { this.fullname = value; }
        }

        [System.Xml.Serialization.XmlElement("description")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Description")]
        public System.String Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

		/// <summary>
		/// Serialized as a grouplist element holding one groupname element per entry. It is hidden
		/// both by default and in the grid context, so the groups show only where a view reads the
		/// list directly.
		/// </summary>
		[System.Xml.Serialization.XmlArray("grouplist")]
		[System.Xml.Serialization.XmlArrayItem("groupname")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Group Names", Hide = true)]
        [Quarizo.DisplayAttribute(Context = "grid", Hide = true)]
        public Quarizo.Apollo.ItemBase.StringList GroupNames
        {
            get { return this.groupList; }
            set { this.groupList = value; }
        }

        /// <summary>
        /// Property SID maps to element "SecurityID", and SIDType below maps to "SecurityType".
        /// Renaming either property does not change the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SecurityID")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Security ID (SID)")]
        public System.String SID
        {
            get { return this.sid; }
            set { this.sid = value; }
        }

        [System.Xml.Serialization.XmlElement("SecurityType")]		
        [Quarizo.DisplayAttribute(SingularNoun = "SID Type")]
        public Nullable<SIDTypes> SIDType
        {
            get { return this.sidType; }
            set { this.sidType = value; }
        }

        [System.Xml.Serialization.XmlElement("LastLogin")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Last Login")]
        public Nullable<System.DateTime> LastLogin
        {
            get { return this.lastLogin; }
            set { this.lastLogin = value; }
        }

        /// <summary>
        /// Nullable bools give three states: true, false, and null when the value was never set.
        /// Code that treats null as false loses that distinction.
        /// </summary>
        [System.Xml.Serialization.XmlElement("disabled")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Disabled")]
        public Nullable<System.Boolean> Disabled
        {
            get { return this.disabled; }
            set { this.disabled = value; }
        }

        [System.Xml.Serialization.XmlElement("lockedout")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Locked Out")]
        public Nullable<System.Boolean> LockedOut
        {
            get { return this.lockedOut; }
            set { this.lockedOut = value; }
        }

        [System.Xml.Serialization.XmlElement("passwordrequired")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Password Required")]
        public Nullable<System.Boolean> PasswordRequired
        {
            get { return this.passwordRequired; }
            set { this.passwordRequired = value; }
        }

		/// <summary>
		/// The attribute's second argument names Quarizo.Duration as the serialized type instead of
		/// TimeSpan, so the element's text form comes from that type. The field is not nullable, so
		/// an account with no reported age reads as TimeSpan.Zero.
		/// </summary>
		[System.Xml.Serialization.XmlElement("userpasswordage", typeof(Quarizo.Duration))]
		[Quarizo.DisplayAttribute(SingularNoun = "Password Age")]
		public System.TimeSpan UserPasswordAge
		{
			get { return this.userPasswordAge; }
			set { this.userPasswordAge = value; }
		}

        [System.Xml.Serialization.XmlElement("homedirectory")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Home Directory")]
        public System.String HomeDirectory
        {
            get { return this.homeDirectory; }
            set { this.homeDirectory = value; }
        }

        [System.Xml.Serialization.XmlElement("scriptpath")]		
        [Quarizo.DisplayAttribute(SingularNoun = "Script Path")]
        public System.String ScriptPath
        {
            get { return this.scriptPath; }
            set { this.scriptPath = value; }
        }

        /// <summary>
        /// XmlSerializer writes enum values by member name, so renaming a member changes the XML
        /// and stops earlier output from reading back. The explicit numbers 0 to 7 matter only
        /// where a value is cast to or from an integer; 0, SidTypeUser, is the default.
        /// </summary>
        public enum SIDTypes
        {
            SidTypeUser = 0,

            SidTypeGroup = 1,

            SidTypeDomain = 2,

            SidTypeAlias = 3,

            SidTypeWellKnownGroup = 4,

            SidTypeDeletedAccount = 5,

            SidTypeInvalid = 6,

            SidTypeUnknown = 7
        }
    }
}
