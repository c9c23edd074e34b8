using System.Xml.Serialization;
using System;
using System.ComponentModel;
using System.Xml.Schema;

namespace Quarizo.Apollo
{
    /// <summary>
    /// This is a datatype model for objects "data.urlhistoryitem" for version Unknown.
    /// </summary>

    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.urlhistory", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class UrlHistoryItem : ItemBase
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
        /// Kept as the raw string, with no parsing or normalization. HostName is stored separately,
        /// and nothing here keeps the two consistent.
        /// </summary>
        private string url;
          /// <summary>
          /// Gets or sets the URL.
          /// </summary>
          /// <value>The URL.</value>

                
        [Display(SingularNoun="URL")]
        [ReadOnly(true)]
        public string URL
        {
            get { return this.url; }
            set { this.url = value; }
        }
        
         
           
        private string pageTitle;
          /// <summary>
          /// Gets or sets the PageTitle.
          /// </summary>
          /// <value>The PageTitle.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Page Title")]
        public string PageTitle
        {
            get { return this.pageTitle; }
            set { this.pageTitle = value; }
        }
        
         
           
        private string hostName;
          /// <summary>
          /// Gets or sets the HostName.
          /// </summary>
          /// <value>The HostName.</value>

                
        [Display(SingularNoun="Hostname")]
        [ReadOnly(true)]
        public string HostName
        {
            get { return this.hostName; }
            set { this.hostName = value; }
        }
        
         
           
        /// <summary>
        /// Null means it is not known whether the URL was typed, which is distinct from false.
        /// </summary>
        private bool? typed;
          /// <summary>
          /// Gets or sets the Typed.
          /// </summary>
          /// <value>The Typed.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="User Typed")]
        public bool? Typed
        {
            get { return this.typed; }
            set { this.typed = value; }
        }
        
         
           
        /// <summary>
        /// A nullable bool here, whereas ProcessItem.Hidden is a string, so the two hidden fields
        /// do not share a type.
        /// </summary>
        private bool? hidden;
          /// <summary>
          /// Gets or sets the Hidden.
          /// </summary>
          /// <value>The Hidden.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Hidden")]
        public bool? Hidden
        {
            get { return this.hidden; }
            set { this.hidden = value; }
        }
        
         
           
        private string visitFrom;
          /// <summary>
          /// Gets or sets the VisitFrom.
          /// </summary>
          /// <value>The VisitFrom.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Visited From")]
        public string VisitFrom
        {
            get { return this.visitFrom; }
            set { this.visitFrom = value; }
        }
        
         
           
        private string visitType;
          /// <summary>
          /// Gets or sets the VisitType.
          /// </summary>
          /// <value>The VisitType.</value>

                
        [Display(SingularNoun="Visit Type")]
        [ReadOnly(true)]
        public string VisitType
        {
            get { return this.visitType; }
            set { this.visitType = value; }
        }
        
         
           
        /// <summary>
        /// A nullable int, so an absent count reads as null rather than zero.
        /// </summary>
        private int? visitCount;
          /// <summary>
          /// Gets or sets the VisitCount.
          /// </summary>
          /// <value>The VisitCount.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Visit Count")]
        public int? VisitCount
        {
            get { return this.visitCount; }
            set { this.visitCount = value; }
        }
        
         
           
        /// <summary>
        /// Kept next to LastVisitDateLocal as a separate value. No conversion between the two
        /// happens here, so they may disagree.
        /// </summary>
        private DateTime? lastVisitDate;
          /// <summary>
          /// Gets or sets the LastVisitDate.
          /// </summary>
          /// <value>The LastVisitDate.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Last Visited")]
        public DateTime? LastVisitDate
        {
            get { return this.lastVisitDate; }
            set { this.lastVisitDate = value; }
        }
        
         
           
        /// <summary>
        /// Stored as given, not computed from LastVisitDate.
        /// </summary>
        private DateTime? lastVisitDateLocal;
          /// <summary>
          /// Gets or sets the LastVisitDateLocal.
          /// </summary>
          /// <value>The LastVisitDateLocal.</value>

                
        [Display(SingularNoun="Last Visited Local")]
        [ReadOnly(true)]
        public DateTime? LastVisitDateLocal
        {
            get { return this.lastVisitDateLocal; }
            set { this.lastVisitDateLocal = value; }
        }
        
         
           
        private DateTime? firstVisitDate;
          /// <summary>
          /// Gets or sets the FirstVisitDate.
          /// </summary>
          /// <value>The FirstVisitDate.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="First Visited")]
        public DateTime? FirstVisitDate
        {
            get { return this.firstVisitDate; }
            set { this.firstVisitDate = value; }
        }
        
         
           
        private DateTime? firstBookmarkDate;
          /// <summary>
          /// Gets or sets the FirstBookmarkDate.
          /// </summary>
          /// <value>The FirstBookmarkDate.</value>

                
        [Display(SingularNoun="First Bookmarked")]
        [ReadOnly(true)]
        public DateTime? FirstBookmarkDate
        {
            get { return this.firstBookmarkDate; }
            set { this.firstBookmarkDate = value; }
        }
        
         
           
        /// <summary>
        /// Hidden in both the grid and the default display. The string is kept unchanged, whatever
        /// its encoding.
        /// </summary>
        private string thumbnail;
          /// <summary>
          /// Gets or sets the Thumbnail.
          /// </summary>
          /// <value>The Thumbnail.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Thumbnail", Hide=true)]
        [Display("grid", Hide=true)]
        public string Thumbnail
        {
            get { return this.thumbnail; }
            set { this.thumbnail = value; }
        }
        
         
           
        /// <summary>
        /// May hold long text, which a grid cell shows without any truncation done here.
        /// </summary>
        private string indexedContent;
          /// <summary>
          /// Gets or sets the IndexedContent.
          /// </summary>
          /// <value>The IndexedContent.</value>

                
        [Display(SingularNoun="Indexed Content")]
        [ReadOnly(true)]
        public string IndexedContent
        {
            get { return this.indexedContent; }
            set { this.indexedContent = value; }
        }
     
    }

}
