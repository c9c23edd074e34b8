/*
 * Holds one scheduled task as a flat set of XML-serializable values: account, program, schedule
 * times, status codes, hash sums and signature details. Every property reads and writes its own
 * backing field with no checks, so the object keeps exactly what a producer assigns. Nested
 * TaskAction and Trigger classes carry per-action and per-trigger details through ActionList and
 * TriggerList, and the nested enums define the flag, priority and status values the task fields
 * hold. Attributes drive the output: XmlElement and XmlArray set element names, while Display and
 * ReadOnly set labels, grid hiding and editability for property views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using log4net;

namespace Quarizo.Apollo
{
    /// <summary>
    /// Registered under the mir.w32tasks format name with itemList as the container name; every
    /// member below is plain data, with no logic beyond Trigger.ToString.
    /// </summary>
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.w32tasks", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class TaskItem : ItemBase
    {
        #region Fields

        /// <summary>
        /// Each field backs exactly one property below; the tsk prefix and the underscore prefix
        /// are two naming styles for the same kind of plain storage.
        /// </summary>
        private string tskAccountName;
        private string tskApplicationName;
        private string tskComment;
        private string tskCreator;
        /// <summary>
        /// A 64-bit long, so any 32-bit exit code fits here whether the producer reads it as signed
        /// or unsigned.
        /// </summary>
        private long tskExitCode;
        /// <summary>
        /// Zero, which is TASK_FLAG_ZERO, until assigned, meaning no flag bits are set.
        /// </summary>
        private TaskFlags tskFlags;
        /// <summary>
        /// TimeSpan has no unset state, so a limit that was never assigned reads as TimeSpan.Zero,
        /// the same as an explicit zero.
        /// </summary>
        private TimeSpan tskMaxRunTime;
        /// <summary>
        /// Nullable, so an absent time stays null instead of a sentinel date; tskNextRunTime
        /// follows the same rule.
        /// </summary>
        private DateTime? tskMostRecentRunTime;
        private string tskName;
        private DateTime? tskNextRunTime;
        private string tskParameters;
        /// <summary>
        /// Defaults to HIGH_PRIORITY_CLASS, the enum's zero member, when never assigned; tskStatus
        /// likewise defaults to SCHED_S_TASK_READY.
        /// </summary>
        private TaskPriority tskPriority;
        private TaskStatus tskStatus;
        /// <summary>
        /// XmlSerializer writes a byte array as base64 text inside the WorkItemData element.
        /// </summary>
        private byte[] tskWorkItemData;
        private string tskWorkingDirectory;
        private string _VirtualPath;
        /// <summary>
        /// Not nullable: if never assigned it reads as DateTime.MinValue, so an absent creation
        /// date cannot be told apart from that date.
        /// </summary>
        private DateTime _CreationDate;
        private string _AccountRunLevel;
        private string _AccountLogonType;
        /// <summary>
        /// Both lists start as null and nothing in this class creates them, so code that adds a
        /// trigger or action must first assign a list.
        /// </summary>
        private List<Trigger> tskTrigger;
        private List<TaskAction> tskActionList;
        private Md5HashSum _Md5Sum;
        private Sha1HashSum _Sha1Sum;
        private Sha256HashSum _Sha256Sum;
        /// <summary>
        /// Three-state: null keeps "not recorded" apart from an explicit false; _SignatureVerified
        /// follows the same rule.
        /// </summary>
        private bool? _SignatureExists;
        private bool? _SignatureVerified;
        private string _SignatureDescription;
        private string _CertificateSubject;
        private string _CertificateIssuer;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The attribute pattern used across this class: XmlElement fixes the element name, Display
        /// supplies the label, and ReadOnly(true) tells property editors such as a PropertyGrid to
        /// block edits. The setter itself still accepts any value, so code can assign freely.
        /// </summary>
        [XmlElement("AccountName")]
        [Display(SingularNoun = "Account Name")]
        [ReadOnly(true)]
        public string AccountName
        {
            get
            {
                return tskAccountName;
            }
            set
            {
                tskAccountName = value;
            }
        }

        /// <summary>
        /// VirtualPath, CreationDate, AccountRunLevel and AccountLogonType carry only an XmlElement
        /// name: no Display label and no ReadOnly mark, so a property editor treats them as
        /// editable.
        /// </summary>
        [XmlElement("VirtualPath")]
        public string VirtualPath
        {
            get
            {
                return _VirtualPath;
            }
            set
            {
                _VirtualPath = value;
            }
        }

        [XmlElement("CreationDate")]
        public DateTime CreationDate
        {
            get
            {
                return _CreationDate;
            }
            set
            {
                _CreationDate = value;
            }
        }

        [XmlElement("AccountRunLevel")]
        public string AccountRunLevel
        {
            get
            {
                return _AccountRunLevel;
            }
            set
            {
                _AccountRunLevel = value;
            }
        }

        [XmlElement("AccountLogonType")]
        public string AccountLogonType
        {
            get
            { return _AccountLogonType; }
            set
            { _AccountLogonType = value; }
        }


        [Display(SingularNoun = "Application Name")]
        [XmlElement("ApplicationName")]
        [ReadOnly(true)]
        public string ApplicationName
        {
            get
            {
                return tskApplicationName;
            }
            set
            {
                tskApplicationName = value;
            }
        }

        [XmlElement("Comment")]
        [ReadOnly(true)]
        [Display(SingularNoun = "Comment")]
        public string Comment
        {
            get
            {
                return tskComment;
            }
            set
            {
                tskComment = value;
            }
        }

        [XmlElement("Creator")]
        [Display(SingularNoun = "Creator")]
        [ReadOnly(true)]
        public string Creator
        {
            get
            {
                return tskCreator;
            }
            set
            {
                tskCreator = value;
            }
        }

        [XmlElement("ExitCode")]
        [ReadOnly(true)]
        [Display(SingularNoun = "Exit Code")]
        public long ExitCode
        {
            get
            {
                return tskExitCode;
            }
            set
            {
                tskExitCode = value;
            }
        }

        /// <summary>
        /// The element is Flag, singular, although the property is Flags. XmlSerializer writes a
        /// [Flags] enum as the names of its set members separated by spaces, so 0x00000005 becomes
        /// TASK_FLAG_INTERACTIVE TASK_FLAG_DISABLED.
        /// </summary>
        [XmlElement("Flag")]
        [Display(SingularNoun = "Flags")]
        [ReadOnly(true)]
        public TaskFlags Flags
        {
            get
            {
                return tskFlags;
            }
            set
            {
                tskFlags = value;
            }
        }

        /// <summary>
        /// Serialized through Quarizo.Duration instead of TimeSpan, so the XML text format is
        /// defined by that type.
        /// </summary>
        [XmlElement("MaxRunTime", Type = typeof(Quarizo.Duration))]
        [Display(SingularNoun = "Max Run Time")]
        [ReadOnly(true)]
        public TimeSpan MaxRunTime
        {
            get
            {
                return tskMaxRunTime;
            }
            set
            {
                tskMaxRunTime = value;
            }
        }

        [Display(SingularNoun = "Most Recent Run Time")]
        [XmlElement("MostRecentRunTime")]
        [ReadOnly(true)]
        public DateTime? MostRecentRunTime
        {
            get
            {
                return tskMostRecentRunTime;
            }
            set
            {
                tskMostRecentRunTime = value;
            }
        }

        [Display(SingularNoun = "Name")]
        [XmlElement("Name")]
        [ReadOnly(true)]
        public string Name
        {
            get
            {
                return tskName;
            }
            set
            {
                tskName = value;
            }
        }

        [ReadOnly(true)]
        [Display(SingularNoun = "Next Run Time")]
        [XmlElement("NextRunTime")]
        public DateTime? NextRunTime
        {
            get
            {
                return tskNextRunTime;
            }
            set
            {
                tskNextRunTime = value;
            }
        }

        /// <summary>
        /// No XmlArrayItem is given, so each entry is written under the default element name
        /// Trigger inside TriggerList. Both Display attributes set Hide, one of them for the grid
        /// context.
        /// </summary>
        [Display(Context = "grid", Hide = true)]
        [ReadOnly(true)]
        [Display(SingularNoun = "Trigger List", Hide = true)]
        [XmlArray("TriggerList")]
        public List<Trigger> TriggerList
        {
            get
            {
                return tskTrigger;
            }
            set
            {
                tskTrigger = value;
            }
        }

        /// <summary>
        /// Each entry is written as an Action element inside ActionList; like TriggerList, it is
        /// hidden in the grid.
        /// </summary>
        [XmlArray("ActionList")]
        [XmlArrayItem("Action")]
        [Display(Context = "grid", Hide = true)]
        [Display(SingularNoun = "Action List", Hide = true)]
        [ReadOnly(true)]
        public List<TaskAction> ActionList
        {
            get
            {
                return tskActionList;
            }
            set
            {
                tskActionList = value;
            }
        }

        [XmlElement("Parameters")]
        [Display(SingularNoun = "Parameters")]
        [ReadOnly(true)]
        public string Parameters
        {
            get
            {
                return tskParameters;
            }
            set
            {
                tskParameters = value;
            }
        }

        [XmlElement("Priority")]
        [Display(SingularNoun = "Priority")]
        [ReadOnly(true)]
        public TaskPriority Priority
        {
            get
            {
                return tskPriority;
            }
            set
            {
                tskPriority = value;
            }
        }

        [Display(SingularNoun = "Status")]
        [ReadOnly(true)]
        [XmlElement("Status")]
        public TaskStatus Status
        {
            get
            {
                return tskStatus;
            }
            set
            {
                tskStatus = value;
            }
        }

        /// <summary>
        /// Display hides it both in general and in the grid context; the bytes are still
        /// serialized, since Display has no effect on XmlSerializer.
        /// </summary>
        [ReadOnly(true)]
        [Display(SingularNoun = "Work Item Data", Hide = true)]
        [XmlElement("WorkItemData")]
        [Display(Context = "grid", Hide = true)]
        public byte[] WorkItemData
        {
            get
            {
                return tskWorkItemData;
            }
            set
            {
                tskWorkItemData = value;
            }
        }

        [Display(SingularNoun = "Working Directory")]
        [ReadOnly(true)]
        [XmlElement("WorkingDirectory")]
        public string WorkingDirectory
        {
            get
            {
                return tskWorkingDirectory;
            }
            set
            {
                tskWorkingDirectory = value;
            }
        }

        /// <summary>
        /// The three hash sums use lowercase element names md5sum, sha1sum and sha256sum, unlike
        /// the capitalized names elsewhere; changing them changes the element names that existing
        /// XML data uses.
        /// </summary>
        [ReadOnly(true)]
        [XmlElement("md5sum")]
        public Md5HashSum Md5Sum
        {
            get
            {
                return _Md5Sum;
            }
            set
            {
                _Md5Sum = value;
            }
        }

        [XmlElement("sha1sum")]
        [ReadOnly(true)]
        public Sha1HashSum Sha1Sum
        {
            get
            {
                return _Sha1Sum;
            }
            set
            {
                _Sha1Sum = value;
            }
        }

        [ReadOnly(true)]
        [XmlElement("sha256sum")]
        public Sha256HashSum Sha256Sum
        {
            get
            {
                return _Sha256Sum;
            }
            set
            {
                _Sha256Sum = value;
            }
        }

        [ReadOnly(true)]
        [XmlElement("SignatureExists")]
        public bool? SignatureExists
        {
            get
            {
                return _SignatureExists;
            }
            set
            {
                _SignatureExists = value;
            }
        }

        [ReadOnly(true)]
        [XmlElement("SignatureVerified")]
        public bool? SignatureVerified
        {
            get
            {
                return _SignatureVerified;
            }
            set
            {
                _SignatureVerified = value;
            }
        }

        /// <summary>
        /// SignatureDescription, CertificateSubject and CertificateIssuer are plain strings with no
        /// link enforced to SignatureExists or SignatureVerified; they may be set or null whatever
        /// those flags say.
        /// </summary>
        [ReadOnly(true)]
        [XmlElement("SignatureDescription")]
        public string SignatureDescription
        {
            get
            {
                return _SignatureDescription;
            }
            set
            {
                _SignatureDescription = value;
            }
        }

        [XmlElement("CertificateSubject")]
        [ReadOnly(true)]
        public string CertificateSubject
        {
            get
            {
                return _CertificateSubject;
            }
            set
            {
                _CertificateSubject = value;
            }
        }

        [XmlElement("CertificateIssuer")]
        [ReadOnly(true)]
        public string CertificateIssuer
        {
            get
            {
                return _CertificateIssuer;
            }
            set
            {
                _CertificateIssuer = value;
            }
        }

        #endregion Properties
        /// <summary>
        /// One action of the task. Its strings fall into groups by prefix, COM, Email, Exec and
        /// ShowMessage, beside the free-text ActionType; nothing here ties ActionType to which
        /// group is filled, so readers should not assume the other groups are null. Members without
        /// XmlElement serialize under their own property names, and all of them stay editable since
        /// none is marked ReadOnly.
        /// </summary>
        public class TaskAction
        {
            private string _ActionType;
            private string _COMClassId;
            private string _COMData;
            /// <summary>
            /// Recipients and attachments are single strings each; how several entries are
            /// separated inside one value is left to whoever fills them.
            /// </summary>
            private string _EmailBody;
            private string _EmailServer;
            private string _EmailSubject;
            private string _EmailTo;
            private string _EmailCC;
            private string _EmailBCC;
            private string _EmailReplyTo;
            private string _EmailFrom;
            private string _EmailAttachments;
            private string _ExecProgramPath;
            private string _ExecArguments;
            private string _ExecWorkingDirectory;
            /// <summary>
            /// The program hash sums here are plain strings, unlike TaskItem's typed hash sum
            /// members, so their text format is whatever the producer writes and no checks apply.
            /// </summary>
            private string _ExecProgramMd5sum;
            private string _ExecProgramSha1sum;
            private string _ExecProgramSha256sum;
            /// <summary>
            /// Signature details for the program this action runs, held in
            /// PEInfo.DigitalSignatureInfo rather than in flat fields like those on TaskItem.
            /// </summary>
            private PEInfo.DigitalSignatureInfo _DigitalSignature;
            private string _ShowMessageTitle;
            private string _ShowMessageBody;

            /// <summary>
            /// Free text, not an enum, so any value the producer sets is kept and serialized
            /// unchanged.
            /// </summary>
            public string ActionType
            {
                get
                {
                    return _ActionType;
                }
                set
                {
                    _ActionType = value;
                }
            }
            public string COMClassId
            {
                get
                {
                    return _COMClassId;
                }
                set
                {
                    _COMClassId = value;
                }
            }
            public string COMData
            {
                get
                {
                    return _COMData;
                }
                set
                {
                    _COMData = value;
                }
            }
            public string EmailBody
            {
                get
                {
                    return _EmailBody;
                }
                set
                {
                    _EmailBody = value;
                }
            }
            public string EmailServer
            {
                get
                {
                    return _EmailServer;
                }
                set
                {
                    _EmailServer = value;
                }
            }
            public string EmailSubject
            {
                get
                {
                    return _EmailSubject;
                }
                set
                {
                    _EmailSubject = value;
                }
            }
            public string EmailTo
            {
                get
                {
                    return _EmailTo;
                }
                set
                {
                    _EmailTo = value;
                }
            }
            public string EmailCC
            {
                get
                {
                    return _EmailCC;
                }
                set
                {
                    _EmailCC = value;
                }
            }
            public string EmailBCC
            {
                get
                {
                    return _EmailBCC;
                }
                set
                {
                    _EmailBCC = value;
                }
            }
            public string EmailReplyTo
            {
                get
                {
                    return _EmailReplyTo;
                }
                set
                {
                    _EmailReplyTo = value;
                }
            }
            public string EmailFrom
            {
                get
                {
                    return _EmailFrom;
                }
                set
                {
                    _EmailFrom = value;
                }
            }
            public string EmailAttachments
            {
                get
                {
                    return _EmailAttachments;
                }
                set
                {
                    _EmailAttachments = value;
                }
            }

            public string ExecProgramPath
            {
                get
                {
                    return _ExecProgramPath;
                }
                set
                {
                    _ExecProgramPath = value;
                }
            }
            public string ExecArguments
            {
                get
                {
                    return _ExecArguments;
                }
                set
                {
                    _ExecArguments = value;
                }
            }
            public string ExecWorkingDirectory
            {
                get
                {
                    return _ExecWorkingDirectory;
                }
                set
                {
                    _ExecWorkingDirectory = value;
                }
            }
            public string ExecProgramMd5sum
            {
                get
                {
                    return _ExecProgramMd5sum;
                }
                set
                {
                    _ExecProgramMd5sum = value;
                }
            }
            public string ExecProgramSha1sum
            {
                get
                {
                    return _ExecProgramSha1sum;
                }
                set
                {
                    _ExecProgramSha1sum = value;
                }
            }
            public string ExecProgramSha256sum
            {
                get
                {
                    return _ExecProgramSha256sum;
                }
                set
                {
                    _ExecProgramSha256sum = value;
                }
            }
            [XmlElement("DigitalSignature")]
            public PEInfo.DigitalSignatureInfo DigitalSignature
            {
                get
                {
                    return _DigitalSignature;
                }
                set
                {
                    _DigitalSignature = value;
                }
            }
            public string ShowMessageTitle
            {
                get
                {
                    return _ShowMessageTitle;
                }
                set
                {
                    _ShowMessageTitle = value;
                }
            }
            public string ShowMessageBody
            {
                get
                {
                    return _ShowMessageBody;
                }
                set
                {
                    _ShowMessageBody = value;
                }
            }
        }

        /// <summary>
        /// One trigger of the task. Begin is nullable but TriggerEnd is not, so an unset begin
        /// reads as null while an unset end reads as DateTime.MinValue. ReadOnly is set on Begin
        /// alone in this class.
        /// </summary>
        public class Trigger
        {
            #region Fields

            private DateTime? tgrBegin;
            /// <summary>
            /// An unset frequency reads as the enum's zero member, TASK_TIME_TRIGGER_ONCE, because
            /// TriggerFrequency assigns no explicit values.
            /// </summary>
            private TriggerFrequency tgrFrequency;
            /// <summary>
            /// Defaults to false, so a Trigger built without setting it reports disabled.
            /// </summary>
            private bool _TriggerEnabled;
            private DateTime _TriggerEnd;
            private TimeSpan _TriggerMaxRunTime;
            private TimeSpan _TriggerDelay;
            private string _TriggerSessionChangeType;
            private string _TriggerSubscription;
            private string _TriggerValueQueries;
            private string _TriggerUsername;

            #endregion Fields

            #region Properties

            [XmlElement("TriggerBegin")]
            [ReadOnly(true)]
            public DateTime? Begin
            {
                get
                {
                    return tgrBegin;
                }
                set
                {
                    tgrBegin = value;
                }
            }

            [XmlElement("TriggerFrequency")]
            public TriggerFrequency Frequency
            {
                get
                {
                    return tgrFrequency;
                }
                set
                {
                    tgrFrequency = value;
                }
            }

            [XmlElement("TriggerEnabled")]
            public bool TriggerEnabled
            {
                get
                {
                    return _TriggerEnabled;
                }
                set
                {
                    _TriggerEnabled = value;
                }
            }

            [XmlElement("TriggerEnd")]
            public DateTime TriggerEnd
            {
                get
                {
                    return _TriggerEnd;
                }
                set
                {
                    _TriggerEnd = value;
                }
            }

            /// <summary>
            /// Like the duration fields on the task, these TimeSpans go through Quarizo.Duration
            /// for their XML text.
            /// </summary>
            [XmlElement("TriggerMaxRunTime", Type = typeof(Quarizo.Duration))]
            public TimeSpan TriggerMaxRunTime
            {
                get
                {
                    return _TriggerMaxRunTime;
                }
                set
                {
                    _TriggerMaxRunTime = value;
                }
            }

            [XmlElement("TriggerDelay", Type = typeof(Quarizo.Duration))]
            public TimeSpan TriggerDelay
            {
                get
                {
                    return _TriggerDelay;
                }
                set
                {
                    _TriggerDelay = value;
                }
            }

            /// <summary>
            /// This and the three string members after it are free text, serialized as given;
            /// nothing checks them against Frequency, so they may be set for any trigger kind.
            /// </summary>
            [XmlElement("TriggerSessionChangeType")]
            public string TriggerSessionChangeType
            {
                get
                {
                    return _TriggerSessionChangeType;
                }
                set
                {
                    _TriggerSessionChangeType = value;
                }
            }

            [XmlElement("TriggerSubscription")]
            public string TriggerSubscription
            {
                get
                {
                    return _TriggerSubscription;
                }
                set
                {
                    _TriggerSubscription = value;
                }
            }

            [XmlElement("TriggerValueQueries")]
            public string TriggerValueQueries
            {
                get
                {
                    return _TriggerValueQueries;
                }
                set
                {
                    _TriggerValueQueries = value;
                }
            }

            [XmlElement("TriggerUsername")]
            public string TriggerUsername
            {
                get
                {
                    return _TriggerUsername;
                }
                set
                {
                    _TriggerUsername = value;
                }
            }
            #endregion Properties

            #region Methods

            /// <summary>
            /// Begin uses the current culture's default DateTime text, or N/A when null, and
            /// Frequency its member name; a new Trigger gives "Begin: N/A   Frequency:
            /// TASK_TIME_TRIGGER_ONCE". Only these two fields appear, so two triggers differing
            /// elsewhere print the same.
            /// </summary>
            public override string ToString()
            {
                return String.Format("Begin: {0}   Frequency: {1}", Begin.HasValue ? Begin.Value.ToString() : "N/A", Frequency.ToString());
            }

            #endregion Methods

            #region Enums

            /// <summary>
            /// No explicit values, so members count up from 0 in listed order, ending with
            /// TASK_TRIGGER_SESSION_STATE_CHANGE at 14. Inserting or moving a member renumbers
            /// every member after it; XML output carries names and is unaffected, but any stored
            /// number would shift.
            /// </summary>
            public enum TriggerFrequency
            {
                TASK_TIME_TRIGGER_ONCE,

                TASK_EVENT_TRIGGER_ON_IDLE,

                TASK_EVENT_TRIGGER_AT_SYSTEMSTART,

                TASK_EVENT_TRIGGER_AT_LOGON,

                TASK_TIME_TRIGGER_DAILY,

                TASK_TIME_TRIGGER_WEEKLY,

                TASK_TIME_TRIGGER_MONTHLYDATE,

                TASK_TIME_TRIGGER_MONTHLYDOW,

                TASK_TRIGGER_EVENT,

                TASK_TRIGGER_TIME,

                TASK_TRIGGER_IDLE,

                TASK_TRIGGER_REGISTRATION,

                TASK_TRIGGER_BOOT,

                TASK_TRIGGER_LOGON,
                TASK_TRIGGER_SESSION_STATE_CHANGE

            }

            #endregion Enums
        }

        /// <summary>
        /// Each member except TASK_FLAG_ZERO is one bit, so values combine with |, and
        /// TASK_FLAG_ZERO names the empty set. Test a single bit with (Flags &amp;
        /// TASK_FLAG_DISABLED) != 0; the highest bit defined is 0x800.
        /// </summary>
        [Flags]
        public enum TaskFlags
        {
            TASK_FLAG_ZERO = 0x00000000,
            TASK_FLAG_INTERACTIVE = 0x00000001,
            TASK_FLAG_DELETE_WHEN_DONE = 0x00000002,
            TASK_FLAG_DISABLED = 0x00000004,
            TASK_FLAG_HIDDEN = 0x00000008,
            TASK_FLAG_RUN_ONLY_IF_LOGGED_ON = 0x00000010,
            TASK_FLAG_START_ONLY_IF_IDLE = 0x00000020,
            TASK_FLAG_SYSTEM_REQUIRED = 0x00000040,
            TASK_FLAG_KILL_ON_IDLE_END = 0x00000080,
            TASK_FLAG_RESTART_ON_IDLE_RESUME = 0x00000100,
            TASK_FLAG_DONT_START_IF_ON_BATTERIES = 0x00000200,
            TASK_FLAG_KILL_IF_GOING_ON_BATTERIES = 0x00000400,
            TASK_FLAG_RUN_IF_CONNECTED_TO_INTERNET = 0x00000800,
        }

        /// <summary>
        /// The numbers are positions 0 to 5 in listed order, not a ranking: HIGH_PRIORITY_CLASS is
        /// 0, IDLE_PRIORITY_CLASS 2 and REALTIME_PRIORITY_CLASS 3, so comparing values numerically
        /// does not order priority.
        /// </summary>
        public enum TaskPriority
        {
            HIGH_PRIORITY_CLASS = 0,
            NORMAL_PRIORITY_CLASS = 1,
            IDLE_PRIORITY_CLASS = 2,
            REALTIME_PRIORITY_CLASS = 3,
            ABOVE_NORMAL_PRIORITY_CLASS = 4,
            BELOW_NORMAL_PRIORITY_CLASS = 5
        }

        /// <summary>
        /// Consecutive values 0 to 23 in listed order, so the number held is a position in this
        /// list. XmlSerializer writes the member name, so the XML stays the same if members are
        /// renumbered, but code that casts or stores the number does not.
        /// </summary>
        public enum TaskStatus
        {
            SCHED_S_TASK_READY = 0,
            SCHED_S_TASK_RUNNING = 1,
            SCHED_S_TASK_NOT_SCHEDULED = 2,
            SCHED_E_SERVICE_NOT_RUNNING = 3,
            SCHED_E_UNSUPPORTED_ACCOUNT_OPTION = 4,
            SCHED_E_UNKNOWN_OBJECT_VERSION = 5,
            SCHED_E_NO_SECURITY_SERVICES = 6,
            SCHED_E_ACCOUNT_DBASE_CORRUPT = 7,
            SCHED_E_ACCOUNT_NAME_NOT_FOUND = 8,
            SCHED_E_ACCOUNT_INFORMATION_NOT_SET = 9,
            SCHED_E_INVALID_TASK = 10,
            SCHED_E_CANNOT_OPEN_TASK = 11,
            SCHED_E_SERVICE_NOT_INSTALLED = 12,
            SCHED_E_TASK_NOT_RUNNING = 13,
            SCHED_E_TASK_NOT_READY = 14,
            SCHED_E_TRIGGER_NOT_FOUND = 15,
            SCHED_S_EVENT_TRIGGER = 16,
            SCHED_S_TASK_NO_VALID_TRIGGERS = 17,
            SCHED_S_TASK_TERMINATED = 18,
            SCHED_S_TASK_NO_MORE_RUNS = 19,
            SCHED_S_TASK_HAS_NOT_RUN = 20,
            SCHED_S_TASK_DISABLED = 21,
            TASK_STATE_UNKNOWN = 22,
            TASK_STATE_QUEUED = 23
        }
    }
}
