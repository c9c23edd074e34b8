using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Diagnostics.CodeAnalysis;

namespace Quarizo.Model
{
    [Serializable]
    public class VersionSelector
    {
        public VersionSelector()
        {

        }

        public VersionSelector(string name)
            : this(name, null)
        {

        }

        public VersionSelector(string name, string version)
        {
            this.name = name;
            this.version = version;
        }

        private string name;
        [XmlAttribute("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string version;
        [XmlAttribute("version")]
        public string Version
        {
            get { return version; }
            set { version = value; }
        }
        [SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals")]
        public override bool Equals(object obj)
        {
            // If either side has no version, only names are compared. Equality is therefore not
            // transitive: ("a",null) equals both ("a","1") and ("a","2").
            VersionSelector other = obj as VersionSelector;
            if (null == other) return false;
            if (null == Version || null == other.Version) return object.Equals(Name, other.Name);
            return object.Equals(name, other.name) && object.Equals(version, other.version);
        }
        public override int GetHashCode()
        {
            // The hash uses the name only, so it stays consistent with the version-optional
            // equality above.
            if (null == name) return 0;
            return name.GetHashCode();
        }
        public override string ToString()
        {
            return string.Format("{0}({1})", name, version);
        }
    }

    [Serializable]
    [XmlRoot("moduledef")]
    public class ModuleDefinition
    {
        private VersionSelector module;
        /// <summary>
        /// The module's name is a string that identifies the EXE name of the module. Do not change the name of the module.
        /// The module's version is a string that identifies a particular version of the module; by convention, 
        /// the version is not expressed as a string that makes version comparisons as direct as a comparison 
        /// between two strings of text. You need to use another, robust method for version comparison.
        /// </summary>
        [XmlElement("module")]
        public VersionSelector Module
        {
            get { return module; }
            set { module = value; }
        }

        private string displayName;
        /// <summary>
        /// The title of a module as the user sees it.
        /// </summary>
        [System.ComponentModel.DisplayName]
        [XmlAttribute("title")]
        public string DisplayName
        {
            // Falls back to the module name when no title is set; null when neither exists.
            get
            {
                if (null != displayName) return displayName;
                if (null != Module) return Module.Name;
                return null;
            }
            set
            {
                displayName = value;
            }
        }

        private string context;
        /// <summary>
        /// Context could accept one or more strings indicating where and when the module applies.
        /// </summary>
        [XmlAttribute("context")]
        public string Context
        {
            get { return context; }
            set { context = value; }
        }

        private string usage;
        /// <summary>
        /// This element takes simple markup content that a developer provides to explain how to use this module.
        /// </summary>
        [XmlElement("usage")]
        public string Usage
        {
            get { return usage; }
            set { usage = value; }
        }

        private string warning;
        /// <summary>
        /// This element takes simple markup content that a developer provides for an optional warning message that
        /// indicates that a module can take a long time to run, produce huge data, cost money, cause user problems, 
        /// or cause module, MIR, or operating system errors.
        /// </summary>
        [XmlElement("warning")]
        public string Warning
        {
            get { return warning; }
            set { warning = value; }
        }

        private List<DataFormat> inputFormats = new List<DataFormat>();
        [XmlArray("input", IsNullable=true)]
        [XmlArrayItem("format")]
        public List<DataFormat> InputFormats
        {
            get { return inputFormats; }
            set { inputFormats = value; }
        }
        
        private List<DataFormat> outputFormats = new List<DataFormat>();
        [XmlArray("output")]
        [XmlArrayItem("format")]
        public List<DataFormat> OutputFormats
        {
            get { return outputFormats; }
            set { outputFormats = value; }
        }

        private ParameterDefinitionList parameterDefinitions = new ParameterDefinitionList();
        [XmlArray("paramdefs")]
        [XmlArrayItem("paramdef")]
        public ParameterDefinitionList ParameterDefinitions
        {
            get { return parameterDefinitions; }
            set { parameterDefinitions = value; }
        }

        public ModuleDefinition()
        {

        }

        public ModuleDefinition(string name, string version, DataFormat outputFormat)
            : this(name, version, new DataFormatList(new DataFormat[] { outputFormat }), new DataFormatList(), new ParameterDefinitionList())
        {

        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public ModuleDefinition(string name, string version, DataFormatList outputs, DataFormatList inputs, ParameterDefinitionList paramdefs)
        {
            Module = new VersionSelector(name, version);
            if (null != inputs) inputFormats = inputs;
            if (null != outputs) outputFormats = outputs;
            if (null != paramdefs) parameterDefinitions = paramdefs;
        }

        public override string ToString()
        {
            if (null != displayName) return displayName;
            // Throws if Module is null and no title is set.
            return string.Format("{0} ({1})", Module.Name, Module.Version);
        }

        public override bool Equals(object obj)
        {
            ModuleDefinition other = obj as ModuleDefinition;
            if (null == other) return false;

            // base.Equals is reference equality, so distinct instances never compare equal,
            // whatever the other fields hold. GetHashCode likewise hashes by reference.
            bool result = 
                base.Equals(obj)
                && object.Equals(outputFormats, other.outputFormats)
                && object.Equals(inputFormats, other.inputFormats)
                && object.Equals(parameterDefinitions, other.parameterDefinitions)
                && object.Equals(Usage, other.usage)
                && object.Equals(displayName, other.displayName)
                && object.Equals(context, other.context);
            return result;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    [Serializable]
    public class ModuleInfoList : List<ModuleDefinition>
    {
        public ModuleInfoList()
        {

        }

        public ModuleInfoList(IEnumerable<ModuleDefinition> collection)
            : base(collection)
        {

        }

        /// <summary>
        /// Returns the module with the highest System.Version among those with this name, or null
        /// if none. Parsing needs two to four numeric parts, such as "1.2.10", which sorts above
        /// "1.2.9".
        /// </summary>
        public ModuleDefinition FindNewest(string name)
        {
            List<ModuleDefinition> found = FindAll(new Predicate<ModuleDefinition>(delegate(ModuleDefinition m)
            {
                if (null == m.Module) return false;
                else return m.Module.Name == name;
            }));
            if (null == found || found.Count < 1) return null;
            
            found.Sort(delegate(ModuleDefinition x, ModuleDefinition y)
            {
                try
                {
                    Version a = ParseVersion(x.Module.Version);
                    Version b = ParseVersion(y.Module.Version);

                    if (null == a) return null == b ? 0 : -1;
                    return a.CompareTo(b);
                }
                catch (Exception)
                {
                    // An unparsable or null version ranks below every parsable one (see ParseVersion).
                    return 0;
                }
            });
            return found[found.Count - 1];
        }

        private static Version ParseVersion(string s)
        {
            try
            {
                return null == s ? null : new Version(s);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public ModuleDefinition this[string name]
        {
            get
            {
                // Returns the first match by name, whatever its version.
                return Find(new Predicate<ModuleDefinition>(delegate(ModuleDefinition m)
                {
                    if (null == m.Module) return false;
                    else return m.Module.Name == name;
                }));
            }
        }
    }
}
