/*
 * Models one installed system service for XML exchange: its names, description, start mode,
 * status, account, binary path, service DLL, process id and type. The nested enums map each member
 * to the exact text found in the data through `XmlEnum`, so the C# names can differ from the
 * serialized spelling. The lowercase property names become the XML element names.
 */
using System.Xml.Serialization;
using Quarizo;

namespace FirstResponse.Framework 
{
    /// <summary>
    /// Ties the type to a named schema, with "itemList" as the container element name.
    /// </summary>
    [XsdDataFormat("http://www.quarizo.com/schemas/zenterel/", "w32services", ContainerName="itemList")]
    public class ServiceItem : EntityBase
    {

        /// <summary>
        /// Start mode; each member's XML text equals its C# name.
        /// </summary>
        public enum ServiceMode
        {
            [XmlEnum(Name = "Boot")]
            Boot,

            [XmlEnum(Name = "System")]
            System,

            [XmlEnum(Name = "Auto")]
            Auto,

            [XmlEnum(Name = "Manual")]
            Manual,

            [XmlEnum(Name="Disabled")]
            Disabled,
        }

        /// <summary>
        /// Runtime status; the XmlEnum names are the only accepted spellings, and XmlSerializer
        /// rejects any other text when reading.
        /// </summary>
        public enum ServiceStatus
        {
            [XmlEnum(Name = "OK")]
            Ok,

            [XmlEnum(Name = "Starting")]
            Starting,

            [XmlEnum(Name = "Stopping")]
            Stopping,

            [XmlEnum(Name = "Running")]
            Running,
            
            [XmlEnum(Name = "Stopped")]
            Stopped,

            [XmlEnum(Name = "Error")]
            Error,

            [XmlEnum(Name = "Degraded")]
            Degraded,

            [XmlEnum(Name = "Unknown")]
            Unknown,

            /// <summary>
            /// The C# name differs from the data here: the text "Pred Fail" reads back as
            /// PredictedFail.
            /// </summary>
            [XmlEnum(Name = "Pred Fail")]
            PredictedFail,

            [XmlEnum(Name = "Service")]
            Service,
        }

        public enum ServiceType
        {
            /// <summary>
            /// The two driver members carry no XmlEnum, so they serialize under their own member
            /// names, unlike the two process types.
            /// </summary>
            SERVICE_KERNEL_DRIVER,
            SERVICE_FILE_SYSTEM_DRIVER,
            /// <summary>
            /// "Own Process" in the data maps to this member.
            /// </summary>
            [XmlEnum(Name = "Own Process")]
            SERVICE_WIN32_OWN_PROCESS,
            [XmlEnum(Name = "Share Process")]
            SERVICE_WIN32_SHARE_PROCESS
        }


        /// <summary>
        /// Defaults fall on the first member of each enum and pid 0, so an item that was never
        /// filled in still writes Boot, OK, SERVICE_KERNEL_DRIVER and 0 rather than leaving them
        /// out.
        /// </summary>
        string servName = null;
        string servDescriptiveName = null;
        string servDesc = null;
        ServiceMode servMode = ServiceMode.Boot;
        string servStartedAs = null;
        string servPath = null;
        string servServiceDLL = null;
        ServiceStatus servStatus = ServiceStatus.Ok;
        long servPID = 0;
        ServiceType servType = ServiceType.SERVICE_KERNEL_DRIVER;

        public string name
        {
            get
            {
                return this.servName;
            }
            set
            {
                this.servName = value;
            }
        }

        public string descriptiveName
        {
            get
            {
                return this.servDescriptiveName;
            }
            set
            {
                this.servDescriptiveName = value;
            }
        }

        public string description
        {
            get
            {
                return this.servDesc;
            }
            set
            {
                this.servDesc = value;
            }
        }

        public ServiceMode mode
        {
            get
            {
                return this.servMode;
            }
            set
            {
                this.servMode = value;
            }
        }
        
        public string startedBy
        {
            get
            {
                return this.servStartedAs;
            }
            set
            {
                this.servStartedAs = value;
            }
        }
        
        public string path
        {
            get
            {
                return this.servPath;
            }
            set
            {
                this.servPath = value;
            }
        }

        public string serviceDLL
        {
            get
            {
                return this.servServiceDLL;
            }
            set
            {
                this.servServiceDLL = value;
            }
        }
        
        public ServiceStatus status
        {
            get
            {
                return this.servStatus;
            }
            set
            {
                this.servStatus = value;
            }
        }

        /// <summary>
        /// Unlike the other properties this one is upper case, so its XML element is "PID".
        /// </summary>
        public long PID
        {
            get
            {
                return this.servPID;
            }
            set
            {
                this.servPID = value;
            }
        }

        public ServiceType type
        {
            get
            {
                return this.servType;
            }
            set
            {
                this.servType = value;
            }
        }

    }
}
