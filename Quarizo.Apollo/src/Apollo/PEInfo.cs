/*
 * Holds the results of analysing a portable executable (PE) file as one serializable object graph:
 * the image type, header values, checksums, exports, entry-point data, anomaly keys, signature
 * details, sections and imported modules. Every member is a plain get/set property over a backing
 * field, and no member checks its value, so whatever fills the object decides what it means. The
 * XML attributes name the elements that XmlSerializer writes. ExpandableObjectConverter lets a
 * property grid open the nested objects in place. ToString(depth) reads Type, DetectedAnomalies
 * and Sections to build a one-line summary that gets longer as depth rises.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarizo.Apollo
{
    public class PEInfo
    {
        /// <summary>
        /// Executable is 0, so a new PEInfo reports Executable until Type is set, because the type
        /// field starts at its default.
        /// </summary>
        public enum PEType
        {
            Executable = 0,
            Dll,
            Invalid,
        }

        /// <summary>
        /// Values follow declaration order, Unknown 0 through Undefined 13. From OS2_CUI on they no
        /// longer match the subsystem codes in the PE optional header (there OS2_CUI is 5), so a
        /// raw header value has to be mapped, not cast.
        /// </summary>
        public enum SubsystemType
        {
            /// <summary>An unknown subsystem.</summary>
            Unknown = 0,

            /// <summary>Device drivers and native Windows processes</summary>
            Native,

            /// <summary>The Windows graphical user interface (GUI) subsystem.</summary>
            Windows_GUI,

            /// <summary>The Windows character-mode user interface (CUI) subsystem.</summary>
            Windows_CUI,

            /// <summary>The Windows OS/2 CUI subsystem.</summary>
            OS2_CUI,

            /// <summary>The Posix CUI subsystem.</summary>
            POSIX_CUI,

            /// <summary>Native Win9x driver.</summary>
            Native_Win9x_Driver,

            /// <summary>Windows CE GUI subsystem.</summary>
            Windows_CE_GUI,

            /// <summary>Extensible Firmware Interface (EFI) application.</summary>
            EFI_Application,

            /// <summary>EFI driver with boot service.</summary>
            EFI_Boot_Service_Driver,

            /// <summary>EFI driver with run-time service.</summary>
            EFI_Runtime_Driver,

            /// <summary>EFI ROM image.</summary>
            EFI_ROM,

            /// <summary>Xbox system.</summary>
            XBOX,

            /// <summary>Reserved</summary>
            Undefined
        }

        /// <summary>
        /// Reference fields start as null and nullable fields as no value. A fresh instance
        /// therefore has no sections, anomalies or header values until something assigns them.
        /// </summary>
        private DigitalSignatureInfo digitalSignature;
        private List<Section> sections;
        private List<Module> importedModules;
        private PEType type;
        /// <summary>
        /// Nullable, so null stands for "not recorded" and stays distinct from a real value of 0 or
        /// Unknown.
        /// </summary>
        private SubsystemType? subsystem;
        private UInt64? baseAddress;
        private DateTime? timeStamp;
        private PEChecksumInfo peChecksum;
        private Int32? extraneousBytes;
        private ExportInfo exports;
        private EPJumpCodeInfo epJumpCodes;
        private ItemBase.StringList detectedAnomalies;
        private List<EntryPointSignature> detectedEPSignature;

        // Properties

        [XmlElement("Type")]
        public PEType Type
        {
            get { return type; }
            set { type = value; }
        }

        [XmlElement("Subsystem")]
        public SubsystemType? Subsystem
        {
            get { return subsystem; }
            set { subsystem = value; }
        }

        [XmlElement("BaseAddress")]
        public UInt64? BaseAddress
        {
            get { return baseAddress; }
            set { baseAddress = value; }
        }

        /// <summary>
        /// Serialized as PETimeStamp even though the field is named timeStamp. Renaming the
        /// property does not change the XML as long as this attribute stays.
        /// </summary>
        [XmlElement("PETimeStamp")]
        public DateTime? PETimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        /// <summary>
        /// XmlElement fixes the element name. The TypeConverter only changes how a property grid
        /// shows the nested checksum object and has no effect on serialization.
        /// </summary>
        [XmlElement("PEChecksum"), TypeConverter(typeof(ExpandableObjectConverter))]
        public PEChecksumInfo PEChecksum
        {
            get { return peChecksum; }
            set { peChecksum = value; }
        }

        [XmlElement("ExtraneousBytes")]
        public Int32? ExtraneousBytes
        {
            get { return extraneousBytes; }
            set { extraneousBytes = value; }
        }

        [XmlElement("Exports"), TypeConverter(typeof(ExpandableObjectConverter))]
        public ExportInfo Exports
        {
            get { return exports; }
            set { exports = value; }
        }

        [XmlElement("EpJumpCodes"), TypeConverter(typeof(ExpandableObjectConverter))]
        public EPJumpCodeInfo EpJumpCodes
        {
            get { return epJumpCodes; }
            set { epJumpCodes = value; }
        }

        // Anomalies

        [XmlArray("DetectedAnomalies")]
        public ItemBase.StringList DetectedAnomalies
        {
            // Nothing here checks entries against KnownAnomaly, so any string can be stored.
            // ToString prints each entry as it is, separated by spaces, when depth is 2 or more.
            get { return detectedAnomalies; }
            set { detectedAnomalies = value; }
        }

        [XmlElement("DigitalSignature"), TypeConverter(typeof(ExpandableObjectConverter))]
        public DigitalSignatureInfo DigitalSignature
        {
            get { return digitalSignature; }
            set { digitalSignature = value; }
        }

        /// <summary>
        /// XmlElement on a list makes XmlSerializer write each item as its own repeated
        /// DetectedEntryPointSignature element, with no wrapping element. Sections and
        /// DetectedAnomalies, by contrast, use XmlArray.
        /// </summary>
        [XmlElement("DetectedEntryPointSignature"), TypeConverter(typeof(ExpandableObjectConverter))]
        public List<EntryPointSignature> DetectedEntryPointSignature
        {
            get { return detectedEPSignature; }
            set { detectedEPSignature = value; }
        }

        // Multiple Elements

        [XmlArray("Sections"), XmlArrayItem("Section")]
        public List<Section> Sections
        {
            // ToString returns an empty string whenever this is null, even at depth 0. Assign at
            // least an empty list if the summary should show the type.
            get { return sections; }
            set { sections = value; }
        }

        /// <summary>
        /// No XML attribute, so XmlSerializer uses the default names: an ImportedModules wrapper
        /// with Module items.
        /// </summary>
        public List<Module> ImportedModules
        {
            get { return importedModules; }
            set { importedModules = value; }
        }

        // Nested classes

        public class KnownAnomaly
        {
            /// <summary>
            /// Fixed lowercase keys for anomalies. Because they are static readonly rather than
            /// const, other assemblies read them at run time instead of copying the value in when
            /// compiled.
            /// </summary>
            public static readonly string SectionStartsUnaligned = "section_starts_unaligned";
            public static readonly string ChecksumIsZero = "checksum_is_zero";
            public static readonly string ContainsEOFData = "contains_eof_data";
            public static readonly string IncorrectImageSize = "incorrect_imageSize";
            public static readonly string CorruptedImports = "corrupted_imports";
            public static readonly string EmptySectionName = "empty_section_name";
            public static readonly string NonAsciiSectioNname = "non_ascii_section_name";
            public static readonly string OverlappingHeaders = "overlapping_headers";
            public static readonly string OversizedOptionalHeader = "oversized_optional_header";
            public static readonly string OversizedSection = "oversized_section";
            public static readonly string InvalidEntryPoint = "invalid_entry_point";
        }

        /// <summary>
        /// The nullable flags let "signature not checked" (null) be told apart from an explicit
        /// false for existence or verification.
        /// </summary>
        public class DigitalSignatureInfo
        {
            private bool? signatureExists;
            private bool? signatureVerified;
            private string description;
            private string certificateIssuer;
            private string certificateSubject;

            public bool? SignatureExists
            {
                get { return signatureExists; }
                set { signatureExists = value; }
            }

            public bool? SignatureVerified
            {
                get { return signatureVerified; }
                set { signatureVerified = value; }
            }

            public string Description
            {
                get { return description; }
                set { description = value; }
            }

            public string CertificateIssuer
            {
                get { return certificateIssuer; }
                set { certificateIssuer = value; }
            }

            public string CertificateSubject
            {
                get { return certificateSubject; }
                set { certificateSubject = value; }
            }
        }

        public class EntryPointSignature
        {
            private string name;
            private DetectedType type;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            public DetectedType Type
            {
                get { return type; }
                set { type = value; }
            }
            /// <summary>
            /// None is 0, so a signature whose Type is never set reports None.
            /// </summary>
            public enum DetectedType
            {
                None,
                Compiler,
                Packer,
                Installer
            }

            /// <summary>
            /// Produces "name [type]". For example, Name "Sample" with Type Packer gives "Sample
            /// [Packer]". A null name formats as empty, giving " [None]" for a new instance.
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0} [{1}]", name, type);
            }
        }

        /// <summary>
        /// One section of the image: its name, size, kind, flags, entropy data and matched
        /// signature keys.
        /// </summary>
        public class Section
        {
            // Constructors

            public Section() { }
            /// <summary>
            /// Fills every field. SizeInBytes is never null after this constructor, and with no
            /// trailing arguments the signature list wraps an empty array. The parameterless
            /// constructor, which XmlSerializer needs, leaves all of these null or zero.
            /// </summary>
            public Section(string name, long size, SectionType type, Characteristics chars, EntropyAveragevalue entropy, params string[] signatures)
            {
                this.name = name;
                this.sizehInBytes = size;
                this.type = type;
                this.detectedCharacteristics = chars;
                this.entropy = entropy;
                this.DetectedSignatureKeys = new ItemBase.StringList(signatures);
            }


            private string name;
            private SectionType type;
            private long? sizehInBytes;
            private Characteristics detectedCharacteristics;
            private EntropyAveragevalue entropy;
            private ItemBase.StringList detectedSignatureKeys;

            /// <summary>
            /// These bits start at 2, not 1, so they combine without overlap. For example, Read |
            /// Execute is 10, and Read | Write | Execute | Code is 30. They are not the IMAGE_SCN
            /// masks from the PE section header, so header flags need translating.
            /// </summary>
            [Flags]
            public enum Characteristics
            {
                None = 0,
                Read = 2,
                Write = 4,
                Execute = 8,
                Code = 16,
            }



            /// <summary>
            /// None is 0 and is the default for sections built with the parameterless constructor.
            /// Resource is 1.
            /// </summary>
            public enum SectionType
            {
                None = 0,
                Resource
            }

            /// <summary>
            /// Stores a single average plus an optional list of samples. ToString multiplies
            /// AverageValue by 100 and prints it as a percentage, which treats the average as a
            /// fraction between 0 and 1.
            /// </summary>
            public class EntropyAveragevalue
            {
                // Constructors

                public EntropyAveragevalue() { }
                /// <summary>
                /// Only the average is set. CurveData stays null until assigned.
                /// </summary>
                public EntropyAveragevalue(float average)
                {
                    averageValue = average;
                }

                float averageValue;
                List<float> curveData;

                /// <summary>
                /// Written as an XML attribute of the Entropy element, not as a child element.
                /// </summary>
                [XmlAttribute]
                public float AverageValue
                {
                    get { return averageValue; }
                    set { averageValue = value; }
                }

                public List<float> CurveData
                {
                    get { return curveData; }
                    set { curveData = value; }
                }

            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public SectionType Type
            {
                get { return type; }
                set { type = value; }
            }

            /// <summary>
            /// Null after the parameterless constructor. ToString then prints nothing between the
            /// quoted name and "bytes".
            /// </summary>
            public long? SizeInBytes
            {
                get { return sizehInBytes; }
                set { sizehInBytes = value; }
            }

            [TypeConverter(typeof(ExpandableObjectConverter))]
            public Characteristics DetectedCharacteristics
            {
                get { return detectedCharacteristics; }
                set { detectedCharacteristics = value; }
            }

            /// <summary>
            /// When this is null, ToString skips the section entirely at depth 3 and above.
            /// </summary>
            [TypeConverter(typeof(ExpandableObjectConverter))]
            public EntropyAveragevalue Entropy
            {
                get { return entropy; }
                set { entropy = value; }
            }

            public ItemBase.StringList DetectedSignatureKeys
            {
                get { return detectedSignatureKeys; }
                set { detectedSignatureKeys = value; }
            }
        }

        public class Module
        {
            // Constructors

            public Module() { }
            /// <summary>
            /// Same pattern as Section: the params array, which is empty when no names follow, is
            /// wrapped in a new StringList.
            /// </summary>
            public Module(string name, params string[] imports)
            {
                this.name = name;
                this.ImportedFunctions = new ItemBase.StringList(imports);
            }

            string name;
            ItemBase.StringList importedFunctions;

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public ItemBase.StringList ImportedFunctions
            {
                get { return importedFunctions; }
                set { importedFunctions = value; }
            }
        }

        /// <summary>
        /// Three separate checksum readings stored as long. Nothing here compares them; they
        /// default to 0 when never set.
        /// </summary>
        public class PEChecksumInfo
        {
            private long raw;
            private long api;
            private long computed;

            public long PEFileRaw
            {
                get { return raw; }
                set { raw = value; }
            }

            public long PEFileAPI
            {
                get { return api; }
                set { api = value; }
            }

            public long PEComputedAPI
            {
                get { return computed; }
                set { computed = value; }
            }
        }

        /// <summary>
        /// The counts are nullable and set apart from ExportedFunctions. Nothing ties them to that
        /// list's length.
        /// </summary>
        public class ExportInfo
        {
            private DateTime? timeStamp;
            private Int64? numberOfFunctions;
            private Int64? numberOfNames;
            private ItemBase.StringList exportedFunctions;

            public DateTime? ExportsTimeStamp
            {
                get { return timeStamp; }
                set { timeStamp = value; }
            }

            public Int64? NumberOfFunctions
            {
                get { return numberOfFunctions; }
                set { numberOfFunctions = value; }
            }

            public Int64? NumberOfNames
            {
                get { return numberOfNames; }
                set { numberOfNames = value; }
            }

            public ItemBase.StringList ExportedFunctions
            {
                get { return exportedFunctions; }
                set { exportedFunctions = value; }
            }
        }

        public class EPJumpCodeInfo
        {
            private int depth;
            private string opcodes;
            /// <summary>
            /// Depth and Opcodes are stored as given. Depth defaults to 0 and Opcodes to null.
            /// </summary>
            [XmlElement("Depth")]
            public int Depth
            {
                get { return depth; }
                set { depth = value; }
            }

            [XmlElement("Opcodes")]
            public string Opcodes
            {
                get { return opcodes; }
                set { opcodes = value; }
            }
        }

        // Methods

        public override string ToString()
        {
            // Depth 0 gives only the Type name, for example "Dll", provided Sections is not null.
            return ToString(0);
        }

        // Allow a user to control how much information is contained in our string
        public virtual string ToString(int depth)
        {
            if (this.Sections == null)
                return string.Empty;

            StringBuilder builder = new StringBuilder();

            builder.AppendFormat("{0}", this.Type);

            // Sections is known to be non-null here because of the early return, but the anomaly
            // list may still be null and is checked separately.
            if (depth > 1 && this.DetectedAnomalies != null)
            {
                foreach (string anomaly in this.DetectedAnomalies)
                {
                    builder.AppendFormat(" {0}", anomaly);
                }
            }

            if (depth > 2)
            {
                builder.AppendFormat(" {0}:", this.Type);
                foreach (Section section in this.Sections)
                {
                    if (section.Entropy == null)
                    {
                        // Entropy not computed for this item, probably a partial PE
                        continue;
                    }

                    // The "00" format pads to at least two digits. An average of 0.05 prints as
                    // "05%" and 0.734 prints as "73%".
                    builder.AppendFormat("['{0}' {1} bytes {2:00}% entropic), ",
                        section.Name, section.SizeInBytes, (section.Entropy.AverageValue * 100));
                }
            }

            return builder.ToString();
        }
    }
}
