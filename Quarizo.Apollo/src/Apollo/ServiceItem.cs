using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Apollo
{
	/// <summary>
	/// Represents a service structure populated from collected data.
	/// </summary>
	[XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32services",
		ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
	public class ServiceItem : ItemBase
	{
		#region fields

		/// <summary>
		/// Private field for the name attribute.
		/// </summary>
		private string servName;

		/// <summary>
		/// Private field for the descriptive name attribute.
		/// </summary>
		private string servDescriptiveName;

		/// <summary>
		/// Private field for the mode attribute.
		/// </summary>
		private ServiceMode servMode;

		/// <summary>
		/// Private field for the startedAs attribute.
		/// </summary>
		private string servStartedAs;
		/// <summary>
		/// Private field for the path attribute.
		/// </summary>
		private string servPath;
		/// <summary>
		/// Private field for the serviceDLL attribute.
		/// </summary>
		private string servServiceDLL;
		/// <summary>
		/// Private field for the status attribute.
		/// </summary>
		private ServiceStatus servStatus;
		/// <summary>
		/// Private field for the Pid attribute.
		/// </summary>
		private long servPID;
		/// <summary>
		/// Private field for the type attribute.
		/// </summary>
		private ServiceType servType;
		/// <summary>
		/// Private field for the Description attribute.
		/// </summary>
		private StringList serviceDescription;
		/// <summary>
		/// Private field for the Arguments attribute.
		/// </summary>
		private string arguments;
		/// <summary>
		/// Private field for the PathMd5Sum attribute.
		/// </summary>
		private Md5HashSum pathMd5Sum;
		/// <summary>
		/// Private field for the PathSha1Sum attribute.
		/// </summary>
		private Sha1HashSum pathSha1Sum;
		/// <summary>
		/// Private field for the PathSha256Sum attribute.
		/// </summary>
		private Sha256HashSum pathSha256Sum;
		/// <summary>
		/// Private field for the PathSignatureExists attribute.
		/// </summary>
		private bool? pathSigExists;
		/// <summary>
		/// Private field for the PathSignatureVerified attribute.
		/// </summary>
		private bool? pathSigVerified;
		/// <summary>
		/// Private field for the PathSignatureDescription attribute.
		/// </summary>
		private string pathSigDescription;
		/// <summary>
		/// Private field for the PathCertificateSubject attribute.
		/// </summary>
		private string pathCertSubject;
		/// <summary>
		/// Private field for the PathCertificateIssuer attribute.
		/// </summary>
		private string pathCertIssuer;
		/// <summary>
		/// Private field for the ServiceDllMd5Sum attribute.
		/// </summary>
		private Md5HashSum serviceDllMd5Sum;
		/// <summary>
		/// Private field for the ServiceDllSha1Sum attribute.
		/// </summary>
		private Sha1HashSum serviceDllSha1Sum;
		/// <summary>
		/// Private field for the ServiceDllSha256Sum attribute.
		/// </summary>
		private Sha256HashSum serviceDllSha256Sum;
		/// <summary>
		/// Private field for the ServiceDllCertificateSubject attribute.
		/// </summary>
		private string serviceDllCertSubject;
		/// <summary>
		/// Private field for the ServiceDllCertificateIssuer attribute.
		/// </summary>
		private string serviceDllCertIssuer;
		/// <summary>
		/// Private field for the ServiceDllSignatureExists attribute.
		/// </summary>
		private bool? serviceDllSigExists;
		/// <summary>
		/// Private field for the ServiceDllSignatureVerified attribute.
		/// </summary>
		private bool? serviceDllSigVerified;
		/// <summary>
		/// Private field for the ServiceDllSignatureDescription attribute.
		/// </summary>
		private string serviceDllSigDescription;
		#endregion fields

		#region enums
		/// <summary>
		/// Specifies the <see cref="ServiceItem"/> type.
		/// </summary>
		[Flags]
		public enum ServiceType
		{
			/// <summary>
			/// Service type: kernel driver.
			/// </summary>
			SERVICE_KERNEL_DRIVER = 0,
			/// <summary>
			/// Service type: file system driver.
			/// </summary>
			SERVICE_FILE_SYSTEM_DRIVER = 1,
			/// <summary>
			/// Service type: Own process.
			/// </summary>
			SERVICE_WIN32_OWN_PROCESS = 2,
			/// <summary>
			/// Service type: Share Process.
			/// </summary>
			SERVICE_WIN32_SHARE_PROCESS = 3
		}
		/// <summary>
		/// Specifies the <see cref="ServiceItem"/> status.
		/// </summary>
		[Flags]
		public enum ServiceStatus
		{
			/// <summary>
			/// Status attribute: SERVICE_CONTINUE_PENDING
			/// </summary>
			SERVICE_CONTINUE_PENDING,
			/// <summary>
			/// Status attribute: SERVICE_PAUSE_PENDING
			/// </summary>
			SERVICE_PAUSE_PENDING,
			/// <summary>
			/// Status attribute: SERVICE_PAUSED
			/// </summary>
			SERVICE_PAUSED,
			/// <summary>
			/// Status attribute: SERVICE_RUNNING
			/// </summary>
			SERVICE_RUNNING,
			/// <summary>
			/// Status attribute: SERVICE_START_PENDING
			/// </summary>
			SERVICE_START_PENDING,
			/// <summary>
			/// Status attribute: SERVICE_STOP_PENDING
			/// </summary>
			SERVICE_STOP_PENDING,
			/// <summary>
			/// Status attribute: SERVICE_STOPPED
			/// </summary>
			SERVICE_STOPPED
		}
		/// <summary>
		/// Specifies the <see cref="ServiceItem"/> mode.
		/// </summary>
		[Flags]
		public enum ServiceMode
		{
			/// <summary>
			/// Startup attribute: SERVICE_AUTO_START
			/// </summary>
			SERVICE_AUTO_START = 0,
			/// <summary>
			/// Startup attribute: SERVICE_BOOT_START
			/// </summary>
			SERVICE_BOOT_START = 1,
			/// <summary>
			/// Startup attribute: SERVICE_DEMAND_START
			/// </summary>
			SERVICE_DEMAND_START = 2,
			/// <summary>
			/// Startup attribute: SERVICE_DISABLED
			/// </summary>
			SERVICE_DISABLED = 3,
			/// <summary>
			/// Startup attribute: SERVICE_SYSTEM_START
			/// </summary>
			SERVICE_SYSTEM_START = 4
		}
		#endregion enums

		#region methods

		/// <summary>
		/// Gets or sets the Name attribute.
		/// </summary>
		[XmlElement("name")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Name")]
		public string name
		{
			// XmlElement fixes the element name here and on every property below, so renaming a
			// property keeps the XML unchanged.
			get { return servName; }
			set { servName = value; }
		}
		/// <summary>
		/// Gets or sets the Descriptive Name attribute.
		/// </summary>
		[XmlElement("descriptiveName")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Descriptive Name")]
		public string descriptiveName
		{
			get { return servDescriptiveName; }
			set { servDescriptiveName = value; }
		}

		/// <summary>
		/// Gets or sets the Mode attribute.
		/// </summary>
		[XmlElement("mode")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Mode")]
		public ServiceMode mode
		{
			// ServiceMode has no XmlEnum names, so member names such as SERVICE_AUTO_START are the
			// XML text. An unset mode reads as SERVICE_AUTO_START, value 0.
			get { return servMode; }
			set { servMode = value; }
		}

		/// <summary>
		/// Gets or sets the StartedAs attribute.
		/// </summary>
		[XmlElement("startedAs")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Started As")]
		public string startedAs
		{
			get { return servStartedAs; }
			set { servStartedAs = value; }
		}
       
		/// <summary>
		/// Gets or sets the Service Path attribute.
		/// </summary>
		[XmlElement("path")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Path")]
		public string path
		{
			get { return servPath; }
			set { servPath = value; }
		}
		/// <summary>
		/// Gets or sets the Arguments attribute.
		/// </summary>
		[XmlElement("arguments")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Arguments")]
		public string Arguments
		{
			get { return arguments; }
			set { arguments = value; }
		}
        

		/// <summary>
		/// Gets or sets the ServiceDLL attribute.
		/// </summary>
		[XmlElement("serviceDLL", IsNullable=true)]
		[ReadOnly(true)]
		[Display(SingularNoun = "Service DLL")]
		public string serviceDLL
		{
			// IsNullable=true makes XmlSerializer write a null DLL as an element with
			// xsi:nil="true" instead of leaving it out, and read that back as null. Other null
			// strings here are omitted.
			get { return servServiceDLL; }
			set { servServiceDLL = value; }
		}

		/// <summary>
		/// Gets or sets the Status attribute.
		/// </summary>
		[XmlElement("status")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Status")]
		public ServiceStatus status
		{
			// ServiceStatus members take implicit values 0 to 6 in declaration order, so an unset
			// status reads as SERVICE_CONTINUE_PENDING. Reordering members changes the numeric
			// values but not the XML text, which uses names.
			get { return servStatus; }
			set { servStatus = value; }
		}

		/// <summary>
		/// Gets or sets the PID attribute.
		/// </summary>
		[XmlElement("pid")]
		[ReadOnly(true)]
		[Display(SingularNoun = "PID")]
		public long PID
		{
			// PID is a long here, while PortItem keeps its PID as uint, so comparing the two needs
			// a conversion.
			get { return servPID; }
			set { servPID = value; }
		}
        
		/// <summary>
		/// Gets or sets the Type attribute.
		/// </summary>
		[XmlElement("type")]
		[ReadOnly(true)]
		[Display(SingularNoun = "Type")]
		public ServiceType type
		{
			// ServiceType is marked Flags, so XmlSerializer reads a space-separated list of member
			// names and ORs them. SERVICE_FILE_SYSTEM_DRIVER (1) with SERVICE_WIN32_OWN_PROCESS
			// (2) gives 3, which is written back as SERVICE_WIN32_SHARE_PROCESS. An unset type
			// reads as SERVICE_KERNEL_DRIVER, value 0.
			get { return servType; }
			set { servType = value; }
		}

		/// <summary>
		/// Gets or sets the Description attribute
		/// </summary>
		[XmlElement("description")]
		[ReadOnly(true)]
		[Display(Hide = true)]
		[Display(SingularNoun = "Description", Hide = true)]
		public StringList description
		{
			get { return serviceDescription; }
			set { serviceDescription = value; }
		}
		/// <summary>
		/// Gets or sets the PathMd5Sum attribute.
		/// </summary>
		[XmlElement("pathmd5sum")]
		[ReadOnly(true)]
		public Md5HashSum PathMd5Sum
		{
			// When a hash is null, XmlSerializer omits its element.
			get { return pathMd5Sum; }
			set { pathMd5Sum = value; }
		}

		/// <summary>
		/// Gets or sets the PathSha1Sum attribute.
		/// </summary>
		[XmlElement("pathsha1sum")]
		[ReadOnly(true)]
		public Sha1HashSum PathSha1Sum
		{
			get { return pathSha1Sum; }
			set { pathSha1Sum = value; }
		}

		/// <summary>
		/// Gets or sets the PathSha256Sum attribute.
		/// </summary>
		[XmlElement("pathsha256sum")]
		[ReadOnly(true)]
		public Sha256HashSum PathSha256Sum
		{
			get { return pathSha256Sum; }
			set { pathSha256Sum = value; }
		}

		/// <summary>
		/// Gets or sets the PathSignatureExists attribute.
		/// </summary>
		[XmlElement("pathSignatureExists")]
		[ReadOnly(true)]
		public bool? PathSignatureExists
		{
			// This holds three states: true, false and null. Callers need HasValue or a null
			// check, because a plain cast to bool throws InvalidOperationException on null.
			get { return pathSigExists; }
			set { pathSigExists = value; }
		}

		/// <summary>
		/// Gets or sets the PathSignatureVerified attribute.
		/// </summary>
		[XmlElement("pathSignatureVerified")]
		[ReadOnly(true)]
		public bool? PathSignatureVerified
		{
			get { return pathSigVerified; }
			set { pathSigVerified = value; }
		}

		/// <summary>
		/// Gets or sets the PathSignatureDescription attribute.
		/// </summary>
		[XmlElement("pathSignatureDescription")]
		[ReadOnly(true)]
		public string PathSignatureDescription
		{
			// This is free text with no format check.
			get { return pathSigDescription; }
			set { pathSigDescription = value; }
		}

		/// <summary>
		/// Gets or sets the PathCertificateSubject attribute.
		/// </summary>
		[XmlElement("pathCertificateSubject")]
		[ReadOnly(true)]
		public string PathCertificateSubject
		{
			get { return pathCertSubject; }
			set { pathCertSubject = value; }
		}

		/// <summary>
		/// Gets or sets the PathCertificateIssuer attribute.
		/// </summary>
		[XmlElement("pathCertificateIssuer")]
		[ReadOnly(true)]
		public string PathCertificateIssuer
		{
			get { return pathCertIssuer; }
			set { pathCertIssuer = value; }
		}


		/// <summary>
		/// Gets or sets the ServiceDllMd5Sum attribute.
		/// </summary>
		[XmlElement("serviceDLLmd5sum")]
		[ReadOnly(true)]
		public Md5HashSum ServiceDllMd5Sum
		{
			// These element names differ in case from the path ones, for example
			// "serviceDLLmd5sum" against "pathmd5sum". XML names are case-sensitive, so each must
			// be matched exactly.
			get { return serviceDllMd5Sum; }
			set { serviceDllMd5Sum = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllSha1Sum attribute.
		/// </summary>
		[XmlElement("serviceDLLsha1sum")]
		[ReadOnly(true)]
		public Sha1HashSum ServiceDllSha1Sum
		{
			get { return serviceDllSha1Sum; }
			set { serviceDllSha1Sum = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllSha256Sum attribute.
		/// </summary>
		[XmlElement("serviceDLLsha256sum")]
		[ReadOnly(true)]
		public Sha256HashSum ServiceDllSha256Sum
		{
			get { return serviceDllSha256Sum; }
			set { serviceDllSha256Sum = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllCertificateSubject attribute.
		/// </summary>
		[XmlElement("serviceDLLCertificateSubject")]
		[ReadOnly(true)]
		public string ServiceDllCertificateSubject
		{
			get { return serviceDllCertSubject; }
			set { serviceDllCertSubject = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllCertificateIssuer attribute.
		/// </summary>
		[XmlElement("serviceDLLCertificateIssuer")]
		[ReadOnly(true)]
		public string ServiceDllCertificateIssuer
		{
			get { return serviceDllCertIssuer; }
			set { serviceDllCertIssuer = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllSignatureExists attribute.
		/// </summary>
		[XmlElement("serviceDLLSignatureExists")]
		[ReadOnly(true)]
		public bool? ServiceDllSignatureExists
		{
			// The same three-state rule as PathSignatureExists applies here.
			get { return serviceDllSigExists; }
			set { serviceDllSigExists = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllSignatureVerified attribute.
		/// </summary>
		[XmlElement("serviceDLLSignatureVerified")]
		[ReadOnly(true)]
		public bool? ServiceDllSignatureVerified
		{
			get { return serviceDllSigVerified; }
			set { serviceDllSigVerified = value; }
		}

		/// <summary>
		/// Gets or sets the ServiceDllSignatureDescription attribute.
		/// </summary>
		[XmlElement("serviceDLLSignatureDescription")]
		[ReadOnly(true)]
		public string ServiceDllSignatureDescription
		{
			get { return serviceDllSigDescription; }
			set { serviceDllSigDescription = value; }
		}
		#endregion methods
	}
}
