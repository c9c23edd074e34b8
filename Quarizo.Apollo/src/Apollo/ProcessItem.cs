using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;

namespace Quarizo.Apollo
{

    /// <summary>
    /// This is a datatype model for objects "data.processitem" for version Unknown.
    /// </summary>

    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32processes", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class ProcessItem : ItemBase
    {

         
           
        /// <summary>
        /// Nullable so a missing pid element deserializes to null rather than zero; zero is itself
        /// a valid process ID and cannot mark absence.
        /// </summary>
        private uint? pid;
          /// <summary>
          /// Gets or sets the pid.
          /// </summary>
          /// <value>Process ID The process ID for the process. This is a required field.</value>

                
        [Display(SingularNoun="PID")]
        [ReadOnly(true)]
        [XmlElement("pid")]
        public uint? Pid
        {
            get { return this.pid; }
            set { this.pid = value; }
        }
        
         
           
        /// <summary>
        /// Null when the parentpid element is absent, which keeps "no parent recorded" apart from a
        /// parent ID of zero.
        /// </summary>
        private uint? parentPid;
          /// <summary>
          /// Gets or sets the parent pid.
          /// </summary>
          /// <value>Parent Process ID The process ID of this processes parent.</value>

                
        [Display(SingularNoun="Parent PID")]
        [ReadOnly(true)]
        [XmlElement("parentpid")]
        public uint? ParentPid
        {
            get { return this.parentPid; }
            set { this.parentPid = value; }
        }
        
         
           
        /// <summary>
        /// Serialized under the element name "Username", not "userowner", so renaming the property
        /// leaves the XML unchanged but changing the XmlElement name breaks reading existing
        /// results.
        /// </summary>
        private string userOwner;
          /// <summary>
          /// Gets or sets the userowner.
          /// </summary>
          /// <value>User Owner A string value that represents the user account that owns this process.</value>

        [XmlElement("Username")]
        [Display(SingularNoun="Username")]
        public string UserOwner
        {
            get { return this.userOwner; }
            set { this.userOwner = value; }
        }
        
         
           
        /// <summary>
        /// Stored as the text form of the SID and read from the "SecurityID" element; no parsing or
        /// validation happens here.
        /// </summary>
        private string sid;
          /// <summary>
          /// Gets or sets the sid.
          /// </summary>
          /// <value>Security Identifier Using Security ID.</value>

        [XmlElement("SecurityID")]
        [Display(SingularNoun="Security ID (SID)")]
        public string SID
        {
            get { return this.sid; }
            set { this.sid = value; }
        }
        
         
           
        /// <summary>
        /// Nullable enum, so an absent SecurityType element stays null instead of taking the enum's
        /// zero value.
        /// </summary>
        private UserItem.SIDTypes? securityType;
          /// <summary>
          /// Gets or sets the securitytype.
          /// </summary>
          /// <value>SID Type Using Extended Security Type codes.</value>

 

        [XmlElement("SecurityType")]
        [Display(SingularNoun="SID Type")]
        public UserItem.SIDTypes? SecurityType
        {
            get { return this.securityType; }
            set { this.securityType = value; }
        }
        
         
           
        /// <summary>
        /// Path and Name are kept separately as read, so nothing here keeps Name equal to the file
        /// name part of Path.
        /// </summary>
        private string path;
          /// <summary>
          /// Gets or sets the path.
          /// </summary>
          /// <value>Path The file path to the process image file.</value>

                
        [ReadOnly(true)]
        [XmlElement("path")]
        [Display(SingularNoun="Path")]
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }
        
         
           
        private string name;
          /// <summary>
          /// Gets or sets the name.
          /// </summary>
          /// <value>Name The filename of the process image file.</value>

                
        [XmlElement("name")]
        [ReadOnly(true)]
        [Display(SingularNoun="Name")]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        
         
           
        /// <summary>
        /// Kept as a single string, exactly as read, with no splitting into separate arguments.
        /// </summary>
        private string arguments;
          /// <summary>
          /// Gets or sets the arguments.
          /// </summary>
          /// <value>Arguments Arguments passed to the process.</value>

                
        [ReadOnly(true)]
        [XmlElement("arguments")]
        [Display(SingularNoun="Arguments")]
        public string Arguments
        {
            get { return this.arguments; }
            set { this.arguments = value; }
        }
        
         
           
        /// <summary>
        /// Null when no startTime element is present; no time zone conversion is applied here.
        /// </summary>
        private DateTime? startTime;
          /// <summary>
          /// Gets or sets the starttime.
          /// </summary>
          /// <value>Start Time The date this process was started.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Start Time")]
        [XmlElement("startTime")]
        public DateTime? StartTime
        {
            get { return this.startTime; }
            set { this.startTime = value; }
        }
        
         
           
        /// <summary>
        /// Not nullable, unlike the other fields, so an absent kernelTime element leaves
        /// TimeSpan.Zero and a real zero cannot be told from a missing value. The XML form goes
        /// through Quarizo.Duration rather than the default TimeSpan serialization, so reading and
        /// writing depend on that type's format.
        /// </summary>
        private TimeSpan kernelTimeElapsed;
          /// <summary>
          /// Gets or sets the kerneltimeelapsed.
          /// </summary>
          /// <value>Kernel Time Elapsed The number of seconds this process spent in kernel mode.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Kernel Time Elapsed")]
        [XmlElement("kernelTime", Type = typeof(Quarizo.Duration) )]
        public TimeSpan KernelTimeElapsed
        {
            get { return this.kernelTimeElapsed; }
            set { this.kernelTimeElapsed = value; }
        }
        
         
           
        /// <summary>
        /// Same treatment as KernelTimeElapsed: Quarizo.Duration is the XML form, and a missing
        /// userTime element reads as TimeSpan.Zero.
        /// </summary>
        private TimeSpan userTimeElapsed;
          /// <summary>
          /// Gets or sets the usertimeelapsed.
          /// </summary>
          /// <value>User Time Elapsed The number of seconds this process spent in user mode.</value>

                
        [ReadOnly(true)]
        [XmlElement("userTime", Type = typeof(Quarizo.Duration) )]
        [Display(SingularNoun="User Time Elapsed")]
        public TimeSpan UserTimeElapsed
        {
            get { return this.userTimeElapsed; }
            set { this.userTimeElapsed = value; }
        }
        
         
           
        /// <summary>
        /// Written as a StringList wrapper element holding one "string" element per entry. It is
        /// hidden from display, so it appears only in the serialized data.
        /// </summary>
        private ItemBase.StringList strings;
          /// <summary>
          /// Gets or sets the strings.
          /// </summary>
          /// <value>Strings The process StringList blob.  The individual strings are stored in an array.</value>

   
        [Display(SingularNoun="Strings", Hide=true)]
        [ReadOnly(true)]
        [XmlArray("StringList")]
        [XmlArrayItem("string")]
        public ItemBase.StringList Strings
        {
            get { return this.strings; }
            set { this.strings = value; }
        }
        
         
           
        /// <summary>
        /// Kept as a string rather than a bool, so whatever text the hidden element holds is passed
        /// through unchanged.
        /// </summary>
        private string hidden;
          /// <summary>
          /// Gets or sets the hidden.
          /// </summary>
          /// <value>Hidden Reportedly Hidden.  Indicates whether a component (driver, service or module) appears to be hidden from a specific enumeration.</value>
        
        [XmlElement("hidden")]
        [Display(SingularNoun="Hidden")]
        public string Hidden
        {
            get { return this.hidden; }
            set { this.hidden = value; }
        }
          
 


          /// <summary>
          /// This is a datatype model for objects "handle".
          /// </summary>
        public class Handle : ItemBase
        {
        
         
           
        /// <summary>
        /// Shown in hex through HexConverter and HexNumberEditor, which are named by
        /// assembly-qualified strings and resolved only at run time. A renamed type or assembly is
        /// therefore not caught at compile time.
        /// </summary>
        private ulong? index;
          /// <summary>
          /// Gets or sets the index.
          /// </summary>
          /// <value>The index.</value>

                
        [Display(SingularNoun="Index")]
        [TypeConverter(typeof(Quarizo.HexConverter))]
        [ReadOnly(true)]
        [Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ulong? Index
        {
            get { return this.index; }
            set { this.index = value; }
        }
        
         
           
        /// <summary>
        /// Hex display uses the same run-time resolved converter and editor as Index.
        /// </summary>
        private ulong? accessMask;
          /// <summary>
          /// Gets or sets the accessmask.
          /// </summary>
          /// <value>The accessmask.</value>

                
        [Display(SingularNoun="Access Mask")]
        [TypeConverter(typeof(Quarizo.HexConverter))]
        [ReadOnly(true)]
        [Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ulong? AccessMask
        {
            get { return this.accessMask; }
            set { this.accessMask = value; }
        }
        
         
           
        /// <summary>
        /// Nullable ulong, so an address that does not fit a 32-bit value is still kept; null means
        /// no address was recorded.
        /// </summary>
        private ulong? objectAddress;
          /// <summary>
          /// Gets or sets the objectaddress.
          /// </summary>
          /// <value>The objectaddress.</value>

                
        [Display(SingularNoun="Object Address")]
        [TypeConverter(typeof(Quarizo.HexConverter))]
        [ReadOnly(true)]
        [Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ulong? ObjectAddress
        {
            get { return this.objectAddress; }
            set { this.objectAddress = value; }
        }
        
         
           
        /// <summary>
        /// Carries no XmlElement attribute, so the element name defaults to "HandleCount"; renaming
        /// the property changes the XML.
        /// </summary>
        private ulong? handleCount;
          /// <summary>
          /// Gets or sets the handlecount.
          /// </summary>
          /// <value>The handlecount.</value>

                
        [Display(SingularNoun="Handle Count")]
        [ReadOnly(true)]
        public ulong? HandleCount
        {
            get { return this.handleCount; }
            set { this.handleCount = value; }
        }
        
         
           
        private ulong? pointerCount;
          /// <summary>
          /// Gets or sets the pointercount.
          /// </summary>
          /// <value>The pointercount.</value>

                
        [Display(SingularNoun="Pointer Count")]
        [ReadOnly(true)]
        public ulong? PointerCount
        {
            get { return this.pointerCount; }
            set { this.pointerCount = value; }
        }
        
         
           
        /// <summary>
        /// The element name defaults to the property name "Type".
        /// </summary>
        private string type;
          /// <summary>
          /// Gets or sets the type.
          /// </summary>
          /// <value>The type.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Type")]
        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
        
         
           
        /// <summary>
        /// Hides nothing from ProcessItem.Name, because Handle is its own class and only nests
        /// inside ProcessItem.
        /// </summary>
        private string name;
          /// <summary>
          /// Gets or sets the name.
          /// </summary>
          /// <value>The name.</value>

                
        [Display(SingularNoun="Name")]
        [ReadOnly(true)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        
          }

          /// <summary>
          /// This is a datatype model for objects "handle list".
          /// </summary>
private List<ProcessItem.Handle> handleList;
        /// <summary>
        /// The handle list is hidden both in the default display and in the grid context, so it
        /// appears only through the data.
        /// </summary>
        [Display(SingularNoun="Handle List", Hide=true)]
        [XmlArray("HandleList")]
        [Display("grid", Hide=true)]
        [ReadOnly(true)]
        public List<ProcessItem.Handle> HandleList
        {
            get { return this.handleList; }
            set { this.handleList = value; }
        }
         

          /// <summary>
          /// This is a datatype model for objects "section".
          /// </summary>
        public class MemorySection : HashItem
        {
        
         
           
        /// <summary>
        /// Kept as text, exactly as read, with no decoding into protection flags.
        /// </summary>
        private string protection;
          /// <summary>
          /// Gets or sets the protection.
          /// </summary>
          /// <value>Section Protection The memory protection for the memory section.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Protection")]
        public string Protection
        {
            get { return this.protection; }
            set { this.protection = value; }
        }
        
         
           
        /// <summary>
        /// Together with RegionSize this describes the section's range. No check here rules out
        /// start plus size overflowing a ulong.
        /// </summary>
        private ulong? regionStart;
          /// <summary>
          /// Gets or sets the regionstart.
          /// </summary>
          /// <value>Region Start The start address for this memory section.</value>

                
        [Display(SingularNoun="Region Start")]
        [TypeConverter(typeof(Quarizo.HexConverter))]
        [ReadOnly(true)]
        [Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ulong? RegionStart
        {
            get { return this.regionStart; }
            set { this.regionStart = value; }
        }
        
         
           
        private ulong? regionSize;
          /// <summary>
          /// Gets or sets the regionsize.
          /// </summary>
          /// <value>Region Size The region size for this memory section.</value>

                
        [Display(SingularNoun="Region Size")]
        [TypeConverter(typeof(Quarizo.HexConverter))]
        [ReadOnly(true)]
        [Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ulong? RegionSize
        {
            get { return this.regionSize; }
            set { this.regionSize = value; }
        }
        
         
           
        /// <summary>
        /// Null means the mapped state is unknown, which is kept distinct from false.
        /// </summary>
        private bool? mapped;
          /// <summary>
          /// Gets or sets the mapped.
          /// </summary>
          /// <value>Mapped Mapped to an open file.  Indicates that this memory sections is exactly identical to an open file on a specified file system, excluding the length padding of sections to a four-character boundary. This intrinsically implies that the section is not anonymous, is also not a PE image, and is not backed by the system page file.</value>

                
        [Display(SingularNoun="Mapped")]
        [ReadOnly(true)]
        public bool? Mapped
        {
            get { return this.mapped; }
            set { this.mapped = value; }
        }
        
         
           
        /// <summary>
        /// Raw numeric flags, shown in hex. Name holds the human-readable form, and nothing here
        /// keeps the two consistent.
        /// </summary>
        private ulong? rawFlags;
          /// <summary>
          /// Gets or sets the rawflags.
          /// </summary>
          /// <value>Raw Flags The raw section flags for the MemorySection.</value>

                
        [Display(SingularNoun="Raw Flags")]
        [TypeConverter(typeof(Quarizo.HexConverter))]
        [ReadOnly(true)]
        [Editor("Quarizo.UI.HexNumberEditor,Quarizo.Model.UI", "System.Drawing.Design.UITypeEditor,System.Drawing")]
        public ulong? RawFlags
        {
            get { return this.rawFlags; }
            set { this.rawFlags = value; }
        }
        
         
           
        /// <summary>
        /// Property is called Name but is displayed as "Flags", because it holds the readable
        /// section flags rather than a section name.
        /// </summary>
        private string name;
          /// <summary>
          /// Gets or sets the name.
          /// </summary>
          /// <value>Flags The human-readable section flags for the MemorySection.</value>

                
        [ReadOnly(true)]
        [Display(SingularNoun="Flags")]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        
         
           
        /// <summary>
        /// Has no Display or ReadOnly attribute, unlike its neighbours, so it is shown under its
        /// default name and is not marked read-only.
        /// </summary>
        private bool? injected;
          /// <summary>
          /// Gets or sets the injected.
          /// </summary>
          /// <value>Injected Section appears to be injected.</value>
        
        [XmlElement("Injected")]
        public bool? Injected
        {
            get { return this.injected; }
            set { this.injected = value; }
        }
        
         
           
        /// <summary>
        /// Hidden both in property views and in the grid; it is reachable only through the XML
        /// "DigitalSignature" element.
        /// </summary>
        private PEInfo.DigitalSignatureInfo digitalSignature;
          /// <summary>
          /// Gets or sets the digitalsignature.
          /// </summary>

              
            [XmlElement("DigitalSignature")]
            [Display(SingularNoun="Digital Signature", Hide=true)]
            [Display("grid", Hide=true)]
            [ReadOnly(true)]
 public PEInfo.DigitalSignatureInfo DigitalSignature
        {
            get { return this.digitalSignature; }
            set { this.digitalSignature = value; }
        }
        
           
        /// <summary>
        /// Not marked ReadOnly, unlike the other section members. It is hidden in both the grid and
        /// the default display.
        /// </summary>
        private PEInfo peInfo;
          /// <summary>
          /// Gets or sets the peinfo.
          /// </summary>

            [XmlElement("PEInfo")]
            [Display(Context="grid", Hide=true)]
            [Display(SingularNoun="PEInfo", Hide=true)]
            public PEInfo PEInfo
        {
            get { return this.peInfo; }
            set { this.peInfo = value; }
        }
        
          }

          /// <summary>
          /// This is a datatype model for objects "section list".
          /// </summary>
private List<ProcessItem.MemorySection> sectionList;
        /// <summary>
        /// Each MemorySection also carries the hash fields inherited from HashItem, so those appear
        /// in every section element.
        /// </summary>
        [XmlArray("SectionList")]
        [Display(SingularNoun="Section List", Hide=true)]
        [ReadOnly(true)]
        [Display("grid", Hide=true)]
        public List<ProcessItem.MemorySection> SectionList
        {
            get { return this.sectionList; }
            set { this.sectionList = value; }
        }
         
    /// <summary>
    /// Unlike the handle and section lists, this list holds a top-level item type, PortItem, rather
    /// than a class nested in ProcessItem.
    /// </summary>
    private List<PortItem> portList;
        [XmlArray("PortList")]
        [ReadOnly(true)]
        [Display(SingularNoun="Port List", Hide=true)]
        [Display("grid", Hide=true)]
        public List<PortItem> PortList
        {
            get { return this.portList; }
            set { this.portList = value; }
        }
	}

}
