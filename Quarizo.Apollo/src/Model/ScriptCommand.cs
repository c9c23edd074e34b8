/*
 * Defines the serializable commands of the script XML format. A ScriptCommand base carries an id,
 * an input specification and a result specification, and each subclass presets those
 * specifications in its constructor to the MIME types it consumes and produces. XmlInclude on the
 * base lets XmlSerializer read any listed subtype from a command element. Equality compares input
 * and result, then any fields a subclass adds; the id is never compared. Hash codes use a subset
 * of those same values, so equal commands hash alike. AuditHostScriptCommand also validates its
 * script and reports problems through events.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using Quarizo.Model;
using Quarizo.Apollo;

namespace Quarizo.Model
{
    /// <summary>
    /// A base class for all commands that serialize to
    /// the script XML format.
    /// </summary>
    /// <remarks>Command types are decorated with
    /// <code>XmlIncludeAttribute</code>s containing all deserialization 
    /// targets for that type.  These attributes are picked up during 
    /// deserialization and cause instances of the subtype to be returned
    /// from deserialization.
    /// </remarks>
    /// <seealso cref="System.Xml.Serialization.XmlRootAttribute"/>
    /// <seealso cref="System.Xml.Serialization.XmlIncludeAttribute"/>
    /// <seealso cref="System.Xml.Serialization.XmlAttributeAttribute"/>
    /// <seealso cref="System.Xml.Serialization.XmlElementAttribute"/>
    [XmlRoot("command")]
    [XmlInclude(typeof(ExecuteModuleCommand))]
    [XmlInclude(typeof(AnalysisScriptCommand))]
    [XmlInclude(typeof(ExtractHashCommand))]
    [XmlInclude(typeof(HashAnalysisCommand))]
    [XmlInclude(typeof(IterateAuditResultCommand))]
    [XmlInclude(typeof(DiffCommand))]
    [XmlInclude(typeof(IntersectCommand))]
    [XmlInclude(typeof(TIPCommand))]
    [XmlInclude(typeof(AuditHostScriptCommand))]
    [XmlInclude(typeof(TimeSkewScriptCommand))]
    [XmlInclude(typeof(TimelineScriptCommand))]
    [XmlInclude(typeof(HashDocumentContentCommand))]
    [Serializable]
    public class ScriptCommand : IChainable
    {
        /// <summary>
        /// The default id is urn:uuid: followed by a new GUID, so every command starts with a
        /// distinct id.
        /// </summary>
        string id = String.Format("urn:uuid:{0}", Guid.NewGuid().ToString().Trim(new char[] { '{', '}' }));
        InputSpecification input;
        ResultSpecification result;

        [XmlAttribute("id")]
        public string Id
        {
            get { return id; }
            // Null assignments are ignored, so Id is never null and keeps its generated value when
            // null is assigned.
            set
            {
                if (value != null)
                    this.id = value;
            }
        }

        [XmlElement("input")]
        public InputSpecification Input
        {
            get { return input; }
            set { input = value; }
        }

        [XmlElement("result")]
        public ResultSpecification Result
        {
            get { return result; }
            set { result = value; }
        }
        /// <summary>
        /// Id is not compared, so two commands with different ids but equal Input and Result are
        /// equal. Object.Equals treats two null specifications as equal and a single null as
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            ScriptCommand rhs = obj as ScriptCommand;
            if (rhs == null) 
                return false;
            return Object.Equals(input, rhs.input) &&
                Object.Equals(result, rhs.result);
        }

        /// <summary>
        /// The hash uses Input and Result, the same values Equals compares, so equal commands
        /// give the same hash code.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            if (this.input != null)
                hash = this.input.GetHashCode();
            if (this.result != null)
                hash = unchecked(hash * 31 + this.result.GetHashCode());
            return hash;
        }
    }

    /// <summary>
    /// Sets no input or result itself; each analysis subclass does that in its constructor.
    /// FieldNameList gives DiffCommand and IntersectCommand a named list type for their field
    /// names.
    /// </summary>
    [DataFormat(VendorScopedSubType = "script.analysis")]
    public class AnalysisScriptCommand : ScriptCommand
    {
        public class FieldNameList : List<string>
        {
            public FieldNameList()
            {}

            public FieldNameList(IEnumerable<string> collection)
                : base(collection)
            {}
        }
    }

    [DataFormat(DefaultFileExtension="Batch.xml", VendorScopedSubType="script.indicator")]
    public class TIPCommand : ScriptCommand
    {
        /// <summary>
        /// Equality and hashing are inherited from ScriptCommand, so TransferMode and IndicatorUris
        /// do not affect whether two TIPCommands are equal.
        /// </summary>
        string transferMode;
        IndicatorUriList uris;

        /// <summary>
        /// These are defaults. XmlSerializer calls this constructor first and then overwrites the
        /// values present in the XML, so a document without a transfermode attribute reads back as
        /// stream.
        /// </summary>
        public TIPCommand()
        {
            this.TransferMode = "stream";
            this.Input = new InputSpecification("application/vnd.quarizo.auditresult+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.document+xml");
        }

        [XmlAttribute("transfermode")]
        public string TransferMode
        {
            get { return this.transferMode; }
            set { this.transferMode = value; }
        }

        [XmlElement("indicators")]
        public IndicatorUriList IndicatorUris
        {
            get { return this.uris; }
            set { this.uris = value; }
        }

        /// <summary>
        /// Specifies the list of XmlElements named "indicator".
        /// </summary>
        public class IndicatorUriList : IAddressListSource
        {
            /// <summary>
            /// Stays null until the first Add or an assignment, so readers of AddressList must
            /// allow for null.
            /// </summary>
            List<string> descList;

            public IndicatorUriList()
            {}

            /// <summary>
            /// XmlElement on a list writes each address as an indicator element directly under
            /// indicators, with no extra wrapper.
            /// </summary>
            [XmlElement("indicator")]
            public List<string> AddressList
            {
                get { return this.descList; }
                set { this.descList = value; }
            }

            /// <summary>
            /// Creates the list on first use, so Add works on a freshly constructed instance.
            /// </summary>
            public void Add(string item)
            {
                if (this.AddressList == null)
                    this.AddressList = new List<string>();
                this.AddressList.Add(item);
            }
        }
    }

    /// <summary>
    /// An <code>AuditHostScriptCommand</code> contains a script 
    /// to be run during the audit process.
    /// </summary>
    /// <seealso cref="Script"/>
    /// <seealso cref="Quarizo.IValidatable"/>
    [DataFormat(VendorScopedSubType = "script.audit", DefaultFileExtension = "Batch.xml")]
    public class AuditHostScriptCommand : ScriptCommand, IValidatable
    {
        Script script;

        /// <summary>
        /// The public events below expose these private fields through explicit add and remove
        /// accessors, and the On methods read the fields directly.
        /// </summary>
        event EventHandler<ValidateEventArgs> validationError;
        event EventHandler<ValidateEventArgs> validationWarning;

        public AuditHostScriptCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.host+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.auditresult+xml");
        }

        [XmlElement("script")]
        public Script Script
        {
            get { return this.script; }
            set { this.script = value; }
        }

        /// <summary>
        /// The other object must be an AuditHostScriptCommand, and its input, result and script
        /// must all match.
        /// </summary>
        public override bool Equals(object obj)
        {
            AuditHostScriptCommand rhs = obj as AuditHostScriptCommand;
            if (rhs == null) 
                return false;
            return base.Equals(obj) && Object.Equals(script, rhs.script);
        }

        /// <summary>
        /// The hash comes from the script when one is set and otherwise from the base hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.script != null) 
                return this.script.GetHashCode();
            return base.GetHashCode();
        }
        public event EventHandler<ValidateEventArgs> ValidationError
        {
            add { this.validationError += value; }
            remove { this.validationError -= value; }
        }

        protected virtual bool OnValidationError(string format)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler<ValidateEventArgs> savedEvent = this.validationError;
            // With no subscribers nothing can cancel, so the method returns true.
            if (savedEvent == null) 
                return true;

            ValidateEventArgs args = new ValidateEventArgs(format);
            // Every subscribed handler receives the same args object, so Cancel reflects whatever
            // was set by the time the last handler returns. The method returns false when Cancel
            // is true.
            savedEvent(this, args);

            return !(args.Cancel);
        }

        public event EventHandler<ValidateEventArgs> ValidationWarning
        {
            add { this.validationWarning += value; }
            remove { this.validationWarning -= value; }
        }

        protected virtual bool OnValidationWarning(string format)
        {
            EventHandler<ValidateEventArgs> savedEvent = this.validationWarning;
            if (savedEvent == null) 
                return true;

            ValidateEventArgs args = new ValidateEventArgs(format);
            savedEvent(this, args);

            return !(args.Cancel);
        }

        /// <summary>
        /// Reports an error for a missing script, a missing command list or an empty one. Otherwise
        /// it passes the Validator's Validate method to Script.Apply for IValidatable parts and
        /// raises each collected message as an error. The return values of OnValidationError are
        /// not checked, so every message is raised even after a handler sets Cancel.
        /// </summary>
        public void Validate()
        {
            // The checks run left to right, so CommandList is read only once Script is known to be
            // non-null.
            if (this.Script == null || this.Script.CommandList == null || this.Script.CommandList.Count < 1)
            {
                this.OnValidationError("Audit Hosts must contain at least one module.");
            }
            else
            {
                Validator v = new Validator();
                this.Script.Apply<IValidatable>(v.Validate);
                foreach (string msg in v.Messages)
                {
                    this.OnValidationError(msg);
                }
            }
        }
    }

    public class TimeSkewScriptCommand : AnalysisScriptCommand
    {
        TimeSpan offset;

        /// <summary>
        /// Chains to the parameterless constructor first, so Input and Result are set before the
        /// offset is stored.
        /// </summary>
        public TimeSkewScriptCommand(TimeSpan offset)
            : this()
        {
            this.offset = offset;
        }

        public TimeSkewScriptCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.document+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.document+xml");
        }

        /// <summary>
        /// The XML form goes through Quarizo.Duration rather than the default TimeSpan
        /// serialization.
        /// </summary>
        [XmlElement("offset", Type = typeof(Quarizo.Duration))]
        public TimeSpan Offset
        {
            get { return this.offset; }
            set { this.offset = value; }
        }

        public override bool Equals(object obj)
        {
            TimeSkewScriptCommand rhs = obj as TimeSkewScriptCommand;
            if (rhs == null)
                return false;
            // Object.Equals boxes both TimeSpans and compares their values, so offsets of 90
            // seconds and 1.5 minutes are equal.
            return Object.Equals(this.offset, rhs.offset) &&
                base.Equals(obj);
        }

        /// <summary>
        /// Uses the offset only. Equal commands have equal offsets, so they still share a hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Offset.GetHashCode();
        }
    }

    public class TimelineScriptCommand : AnalysisScriptCommand
    {
        List<TypeFieldMapping> typeFieldMap;

        [XmlElement("fieldMap")]
        public List<TypeFieldMapping> TypeFieldMap
        {
            get { return this.typeFieldMap; }
            set { this.typeFieldMap = value; }
        }

        /// <summary>
        /// The cast sends the array to the IEnumerable overload; without it the call would resolve
        /// to this params constructor itself. An explicit empty array yields an empty map. A call
        /// with no arguments binds to the parameterless constructor instead and leaves the map
        /// null.
        /// </summary>
        public TimelineScriptCommand(params TypeFieldMapping[] mappings)
            : this(mappings as IEnumerable<TypeFieldMapping>)
        {}

        public TimelineScriptCommand(IEnumerable<TypeFieldMapping> fieldMappings)
            : this()
        {
            // Copies the mappings into a new list, so later changes to the caller's collection do
            // not reach the command. A null collection throws from the List constructor.
            this.typeFieldMap = new List<TypeFieldMapping>(fieldMappings);
        }

        public TimelineScriptCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.document+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.document+xml");
        }

        public override bool Equals(object obj)
        {
            TimelineScriptCommand rhs = obj as TimelineScriptCommand;
            if (rhs == null)
                return false;

            // A non-Timeline object fails the type check before base.Equals runs. The maps are
            // then compared with CollectionUtils.CollectionsEqual.
            return base.Equals(rhs) && CollectionUtils.CollectionsEqual(this.TypeFieldMap, rhs.TypeFieldMap);
        }

        /// <summary>
        /// Hashes only input and result, which equal commands share, so the mappings need no part
        /// in it.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Holds a document MIME type and a field name, serialized as type and timeField child
        /// elements. XmlSerializer needs the parameterless constructor.
        /// </summary>
        public class TypeFieldMapping
        {
            string documentMimeType;
            string fieldToTimeline;

            public TypeFieldMapping(string documentMimeType, string fieldToTimeline)
            {
                this.documentMimeType = documentMimeType;
                this.fieldToTimeline = fieldToTimeline;
            }

            public TypeFieldMapping()
            {
            }

            [XmlElement("type")]
            public string DocumentMimeType
            {
                get { return this.documentMimeType; }
                set { this.documentMimeType = value; }
            }

            [XmlElement("timeField")]
            public string FieldToTimeline
            {
                get { return this.fieldToTimeline; }
                set { this.fieldToTimeline = value; }
            }
        }
    }

    public class HashDocumentContentCommand : AnalysisScriptCommand
    {
        public HashDocumentContentCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.document+xml");
            // The result type is looked up with DataFormat.GetMimeType from HashItem rather than
            // written as a literal.
            this.Result = new ResultSpecification(
                DataFormat.GetMimeType(typeof(Quarizo.Apollo.HashItem)));
        }

        public override bool Equals(object obj)
        {
            HashDocumentContentCommand rhs = obj as HashDocumentContentCommand;
            if (rhs == null)
                return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class ExtractHashCommand : AnalysisScriptCommand
    {
        /// <summary>
        /// Input and result MIME types come from DataFormat.GetMimeType for FileItem and HashItem
        /// respectively, rather than from literal strings.
        /// </summary>
        public ExtractHashCommand()
        {
            this.Input = new InputSpecification(
                DataFormat.GetMimeType(typeof(FileItem)));
            this.Result = new ResultSpecification(
                DataFormat.GetMimeType(typeof(HashItem)));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ExtractHashCommand rhs = obj as ExtractHashCommand;
            if (rhs == null)
                return false;
            return base.Equals(obj);
        }
    }

    /// <summary>
    /// Represents a command that supports performing a set operation
    /// on a sequence of hash documents.
    /// </summary>
    public class HashAnalysisCommand : AnalysisScriptCommand
    {
        /// <summary>
        /// Defaults to Union, the first enum member, when it is not set or is absent from the XML.
        /// </summary>
        SetOperation operation;

        /// <summary>
        /// The set operation to run against the hash set
        /// created by this command.
        /// </summary>
        [XmlElement("operation")]
        public SetOperation Operation
        {
            get { return this.operation; }
            set { this.operation = value; }
        }

        public HashAnalysisCommand()
        {
            this.Input = new InputSpecification(
                DataFormat.GetMimeType(typeof(HashItem)));
            this.Result = new ResultSpecification(
                DataFormat.GetMimeType(typeof(HashItem)));
        }

        public override bool Equals(object obj)
        {
            HashAnalysisCommand rhs = obj as HashAnalysisCommand;
            if (rhs == null)
                return false;
            // The operation is compared here, but GetHashCode leaves it out. Commands that differ
            // only in operation therefore share a hash code, which equality permits.
            return base.Equals(obj) && Object.Equals(this.Operation, rhs.Operation);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// XmlEnum supplies the lowercase names used in the XML, such as intersection for
        /// Intersection. Renaming a member keeps the XML unchanged, but changing an XmlEnum text
        /// stops existing documents from reading back.
        /// </summary>
        public enum SetOperation
        {
            [XmlEnum("union")]
            Union,
            [XmlEnum("complement")]
            Complement,
            [XmlEnum("intersection")]
            Intersection,
            [XmlEnum("identity")]
            Identity
        }
    }

    /// <summary>
    /// Converts an audit result collection into a stream of individual
    /// documents.
    /// </summary>
    [Description("Extracts each document from an Audit Result")]
    public class IterateAuditResultCommand : ScriptCommand
    {
        /// <summary>
        /// Derives from ScriptCommand directly rather than AnalysisScriptCommand. Its equality adds
        /// nothing beyond input, result and the type check.
        /// </summary>
        public IterateAuditResultCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.auditresult+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.document+xml");
        }

        public override bool Equals(object obj)
        {
            IterateAuditResultCommand rhs = obj as IterateAuditResultCommand;
            if (rhs == null)
                return false;
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class DiffCommand : AnalysisScriptCommand
    {
        /// <summary>
        /// Null after the parameterless constructor. With XmlElement, each name serializes as its
        /// own field element directly in the command.
        /// </summary>
        AnalysisScriptCommand.FieldNameList fields;

        [XmlElement("field")]
        public AnalysisScriptCommand.FieldNameList Fields
        {
            get { return this.fields; }
            set { this.fields = value; }
        }

        /// <summary>
        /// The cast picks the IEnumerable overload, as in TimelineScriptCommand. A call with no
        /// arguments binds to the parameterless constructor and leaves Fields null.
        /// </summary>
        public DiffCommand(params string[] fields)
            : this(fields as IEnumerable<string>)
        {}

        public DiffCommand(IEnumerable<string> fields)
            : this()
        {
            // Copies the names, so later changes to the caller's sequence are not seen.
            this.Fields = new AnalysisScriptCommand.FieldNameList(fields);
        }

        public DiffCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.document+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.document+xml");
        }

        public override bool Equals(object obj)
        {
            DiffCommand rhs = obj as DiffCommand;
            if (rhs == null)
                return false;

            return base.Equals(rhs) && CollectionUtils.CollectionsEqual(this.Fields, rhs.Fields);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class IntersectCommand : AnalysisScriptCommand
    {
        AnalysisScriptCommand.FieldNameList fields;

        [XmlElement("field")]
        public AnalysisScriptCommand.FieldNameList Fields
        {
            get { return this.fields; }
            set { this.fields = value; }
        }

        /// <summary>
        /// Same chaining as DiffCommand: the cast reaches the IEnumerable overload, which copies
        /// the names after the parameterless constructor has set Input and Result.
        /// </summary>
        public IntersectCommand(params string[] fields)
            : this(fields as IEnumerable<string>)
        { }

        public IntersectCommand(IEnumerable<string> fields)
            : this()
        {
            this.Fields = new AnalysisScriptCommand.FieldNameList(fields);
        }

        public IntersectCommand()
        {
            this.Input = new InputSpecification("application/vnd.quarizo.document+xml");
            this.Result = new ResultSpecification("application/vnd.quarizo.document+xml");
        }

        public override bool Equals(object obj)
        {
            IntersectCommand rhs = obj as IntersectCommand;
            if (rhs == null)
                return false;

            return base.Equals(rhs) && CollectionUtils.CollectionsEqual(this.Fields, rhs.Fields);
        }

        /// <summary>
        /// Hashes input and result only, so the field list does not change the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
