using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Xml.Schema;

namespace Quarizo.Apollo
{
    /// <summary>
    /// This is a datatype model for objects "data.cookiehistoryitem" for version Unknown.
    /// </summary>

    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.cookiehistory", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class CookieHistoryItem : ItemBase
    {

         
           
        /// <summary>
        /// No XmlElement attributes are used in this class, so every element name equals its
        /// property name; renaming a property changes the XML.
        /// </summary>
        private string profile;
          /// <summary>
          /// Gets or sets the Profile.
          /// </summary>
          /// <value>The Profile.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Profile")]
        public string Profile
        {
            get { return this.profile; }
            set { this.profile = value; }
        }
        
         
           
        private string browserName;
          /// <summary>
          /// Gets or sets the BrowserName.
          /// </summary>
          /// <value>The BrowserName.</value>

                
        [Display(SingularNoun="Browser Name")]
        [ReadOnly(true)]
        public string BrowserName
        {
            get { return this.browserName; }
            set { this.browserName = value; }
        }
        
         
           
        private string browserVersion;
          /// <summary>
          /// Gets or sets the BrowserVersion.
          /// </summary>
          /// <value>The BrowserVersion.</value>

                
        [Display(SingularNoun="Browser Version")]
        [ReadOnly(true)]
        public string BrowserVersion
        {
            get { return this.browserVersion; }
            set { this.browserVersion = value; }
        }
        
         
           
        private string username;
          /// <summary>
          /// Gets or sets the Username.
          /// </summary>
          /// <value>The Username.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Username")]
        public string Username
        {
            get { return this.username; }
            set { this.username = value; }
        }
        
         
           
        /// <summary>
        /// Displayed as "HostName", spelled differently from the "Hostname" label on
        /// UrlHistoryItem.
        /// </summary>
        private string hostName;
          /// <summary>
          /// Gets or sets the HostName.
          /// </summary>
          /// <value>The HostName.</value>

                
        [Display(SingularNoun="HostName")]
        [ReadOnly(true)]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }
        
         
           
        /// <summary>
        /// Property is named CookiePath to keep it apart from FilePath, the location of the file
        /// the cookie was read from. Both display as paths.
        /// </summary>
        private string cookiePath;
          /// <summary>
          /// Gets or sets the CookiePath.
          /// </summary>
          /// <value>The CookiePath.</value>

                
        [Display(SingularNoun="Path")]
        [ReadOnly(true)]
        public string CookiePath
        {
            get { return this.cookiePath; }
            set { this.cookiePath = value; }
        }
        
         
           
        private string cookieName;
          /// <summary>
          /// Gets or sets the CookieName.
          /// </summary>
          /// <value>The CookieName.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Name")]
        public string CookieName
        {
            get { return this.cookieName; }
            set { this.cookieName = value; }
        }
        
         
           
        /// <summary>
        /// The cookie value is kept verbatim, with no decoding.
        /// </summary>
        private string cookieValue;
          /// <summary>
          /// Gets or sets the CookieValue.
          /// </summary>
          /// <value>The CookieValue.</value>

                
        [Display(SingularNoun="Value")]
        [ReadOnly(true)]
        public string CookieValue
        {
            get { return this.cookieValue; }
            set { this.cookieValue = value; }
        }
        
         
           
        private string fileName;
          /// <summary>
          /// Gets or sets the FileName.
          /// </summary>
          /// <value>The FileName.</value>

                
        [Display(SingularNoun="Filename")]
        [ReadOnly(true)]
        public string FileName
        {
            get { return this.fileName; }
            set { this.fileName = value; }
        }
        
         
           
        private string filePath;
          /// <summary>
          /// Gets or sets the FilePath.
          /// </summary>
          /// <value>The FilePath.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="File Path")]
        public string FilePath
        {
            get { return this.filePath; }
            set { this.filePath = value; }
        }
        
         
           
        /// <summary>
        /// Nullable, so an absent flag reads as null rather than false. The same holds for
        /// IsHttpOnly.
        /// </summary>
        private bool? isSecure;
          /// <summary>
          /// Gets or sets the IsSecure.
          /// </summary>
          /// <value>The IsSecure.</value>

                
        [Display(SingularNoun="Secured")]
        [ReadOnly(true)]
        public bool? IsSecure
        {
            get { return this.isSecure; }
            set { this.isSecure = value; }
        }
        
         
           
        private bool? isHttpOnly;
          /// <summary>
          /// Gets or sets the IsHttpOnly.
          /// </summary>
          /// <value>The IsHttpOnly.</value>

                
        [Display(SingularNoun="HTTP only")]
        [ReadOnly(true)]
        public bool? IsHttpOnly
        {
            get { return this.isHttpOnly; }
            set { this.isHttpOnly = value; }
        }
        
         
           
        private DateTime? creationDate;
          /// <summary>
          /// Gets or sets the CreationDate.
          /// </summary>
          /// <value>The CreationDate.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Creation Date")]
        public DateTime? CreationDate
        {
            get { return this.creationDate; }
            set { this.creationDate = value; }
        }
        
         
           
        /// <summary>
        /// Stored as read; no check here keeps it later than CreationDate.
        /// </summary>
        private DateTime? expirationDate;
          /// <summary>
          /// Gets or sets the ExpirationDate.
          /// </summary>
          /// <value>The ExpirationDate.</value>

                
        [Display(SingularNoun="Expiration Date")]
        [ReadOnly(true)]
        public DateTime? ExpirationDate
        {
            get { return this.expirationDate; }
            set { this.expirationDate = value; }
        }
        
         
           
        private DateTime? lastAccessedDate;
          /// <summary>
          /// Gets or sets the LastAccessedDate.
          /// </summary>
          /// <value>The LastAccessedDate.</value>

                
        [Display(SingularNoun="Last Accessed")]
        [ReadOnly(true)]
        public DateTime? LastAccessedDate
        {
            get { return this.lastAccessedDate; }
            set { this.lastAccessedDate = value; }
        }
        
         
           
        private DateTime? lastModifiedDate;
          /// <summary>
          /// Gets or sets the LastModifiedDate.
          /// </summary>
          /// <value>The LastModifiedDate.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Last Modified")]
        public DateTime? LastModifiedDate
        {
            get { return this.lastModifiedDate; }
            set { this.lastModifiedDate = value; }
        }
        
         
           
        /// <summary>
        /// Text form of the flags, kept separately from IsSecure and IsHttpOnly with no consistency
        /// check between them.
        /// </summary>
        private string cookieFlags;
          /// <summary>
          /// Gets or sets the CookieFlags.
          /// </summary>
          /// <value>The CookieFlags.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Flags")]
        public string CookieFlags
        {
            get { return this.cookieFlags; }
            set { this.cookieFlags = value; }
        }
     
    }

}
