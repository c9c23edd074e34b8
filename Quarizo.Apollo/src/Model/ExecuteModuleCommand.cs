/*
 * Describes one script step that runs a module, chosen by a VersionSelector, with a configuration
 * object and an optional list of filter modules. Only module, config and filters go to XML.
 * Definition, the filter parameter values, the position flags and the expansion state are run-time
 * state marked XmlIgnore. IsExpanded is stored in a static dictionary keyed by Id, so every
 * instance with the same Id shares one expansion state. Validate checks required parameters from
 * Definition against the configuration and reports through the ValidationError and
 * ValidationWarning events. Equality looks only at Module and Configuration.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Xml.Serialization;
using Quarizo;

namespace Quarizo.Model
{
    /// <summary>
    /// Configuration is typed object, so XmlSerializer must be told about ParameterListModuleConfig
    /// to write it with an xsi:type and read it back.
    /// </summary>
    [XmlInclude(typeof(ParameterListModuleConfig))]
    [Serializable]
    public class ExecuteModuleCommand : ScriptCommand, IValidatable, INotifyPropertyChanging, INotifyPropertyChanged
    {
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// The handler is copied to a local before the null check, so a handler removed between the
        /// check and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnPropertyChanging(string property)
        {
            PropertyChangingEventHandler ev = PropertyChanging;
            if (ev == null) return;
            ev(this, new PropertyChangingEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string property)
        {
            PropertyChangedEventHandler ev = PropertyChanged;
            if (ev == null) return;
            ev(this, new PropertyChangedEventArgs(property));
        }

        private bool bestMatchWarning = false;

        /// <summary>
        /// Sets the isExpanded field directly. This raises no change events and adds no dictionary
        /// entry; the default true is only put into the shared dictionary on the first IsExpanded
        /// read that has an Id.
        /// </summary>
        public ExecuteModuleCommand()
        {
            IsFirst = false;
            IsLast = false;
            isExpanded = true;
        }

        /// <summary>
        /// Chains to the two-argument constructor with a null configuration.
        /// </summary>
        public ExecuteModuleCommand(VersionSelector module)
            : this(module, null)
        {
            IsFirst = false;
            IsLast = false;
            isExpanded = true;
        }

        public ExecuteModuleCommand(VersionSelector module, object config)
        {
            Module = module;
            Configuration = config;
            IsFirst = false;
            IsLast = false;
            isExpanded = true;
        }

        [XmlIgnore]
        public bool BestMatchWarning
        {
            get { return bestMatchWarning; }
            set { bestMatchWarning = value; }
        }

        ModuleDefinition def;
        [XmlIgnore]
        public ModuleDefinition Definition
        {
            get { return def; }
            set { def = value; }
        }

        ParameterValue filterBehavior;
        [XmlIgnore]
        public ParameterValue FilterBehavior
        {
            get { return filterBehavior; }
            set { filterBehavior = value; }
        }

        ParameterValue filterParameter;
        [XmlIgnore]
        public ParameterValue FilterParameter
        {
            get { return filterParameter; }
            set { filterParameter = value; }
        }

        bool isFirst;
        [XmlIgnore]
        public bool IsFirst
        {
            get { return isFirst; }
            set { isFirst = value; }
        }

        bool isLast;
        [XmlIgnore]
        public bool IsLast
        {
            get { return isLast; }
            set { isLast = value; }
        }

        /// <summary>
        /// Static, so it is shared by every instance in the process and outlives any one command.
        /// Nothing here removes entries.
        /// </summary>
        private static Dictionary<string, bool> ExpandedByUri;
        bool isExpanded;
        [XmlIgnore]
        public bool IsExpanded
        {
            // Reading has side effects. It creates the dictionary if needed and, for a new Id,
            // stores this instance's own field value. Example: command A with Id "x" is collapsed,
            // then command B with Id "x" is built with isExpanded true; B still reads false from
            // the dictionary. With a null Id the instance field is used.
            get
            {
                if (ExpandedByUri == null) ExpandedByUri = new Dictionary<string, bool>();
                if (Id != null)
                {
                    if (ExpandedByUri.ContainsKey(Id))
                    {
                        return ExpandedByUri[Id];
                    }
                    else
                    {
                        ExpandedByUri.Add(Id, isExpanded);
                        return ExpandedByUri[Id];
                    }
                }
                else return isExpanded;
            }
            // Updates both the dictionary and the field, so the value still holds if Id is later
            // null. Both events fire even when the value does not change.
            set
            {
                OnPropertyChanging("IsExpanded");
                if (ExpandedByUri == null) ExpandedByUri = new Dictionary<string, bool>();
                if (Id != null)
                {
                    if (ExpandedByUri.ContainsKey(Id)) ExpandedByUri[Id] = value;
                    else ExpandedByUri.Add(Id, value);
                }
                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        VersionSelector module;
        [XmlElement("module")]
        public VersionSelector Module
        {
            get { return module; }
            set { module = value; }
        }

        object config;
        [XmlElement("config")]
        public object Configuration
        {
            get { return config; }
            set { config = value; }
        }

        FilterModuleList filters;
        [XmlArray("filters")]
        [XmlArrayItem("filter")]
        public FilterModuleList Filters
        {
            get { return filters; }
            set { filters = value; }
        }

        /// <summary>
        /// object.Equals handles null on either side, so two commands with null Module and null
        /// Configuration are equal. Filters, Id and the UI flags do not affect equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            ExecuteModuleCommand other = obj as ExecuteModuleCommand;
            if (other == null)
                return false;

            bool retVal = (object.Equals(Configuration, other.Configuration) && object.Equals(Module, other.Module));
            return retVal;
        }

        /// <summary>
        /// Equal commands have equal Module, so hashing Module alone stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            // Configuration is left out: ParameterListModuleConfig compares by value but hashes
            // by reference.
            return (Module == null ? 0 : Module.GetHashCode());
        }

        public event EventHandler<ValidateEventArgs> ValidationError;
        /// <summary>
        /// With no handler this returns true. Otherwise it returns false if a handler set Cancel.
        /// </summary>
        protected virtual bool OnValidationError(string format)
        {
            if (ValidationError == null) return true;
            ValidateEventArgs e = new ValidateEventArgs(format);
            ValidationError(this, e);
            return !e.Cancel;
        }

        public event EventHandler<ValidateEventArgs> ValidationWarning;
        protected virtual bool OnValidationWarning(string format)
        {
            if (ValidationWarning == null) return true;
            ValidateEventArgs e = new ValidateEventArgs(format);
            ValidationWarning(this, e);
            return !e.Cancel;
        }

        /// <summary>
        /// If the configuration is not a ParameterListModuleConfig, or Definition or its list is
        /// null, this raises one warning and stops. Otherwise it raises one error per required
        /// parameter that has no value, and keeps going after each error.
        /// </summary>
        public void Validate()
        {
            ParameterListModuleConfig cfg = this.Configuration as ParameterListModuleConfig;
            if (cfg == null || this.Definition == null || this.Definition.ParameterDefinitions == null)
            {
                this.OnValidationWarning("No parameter definitions to validate.");
                return;
            }

            foreach (ParameterDefinition d in Definition.ParameterDefinitions)
            {
                // skip parameter if it's not required
                if (d.IsRequired)
                {
                    bool isSet = false;
                    foreach (ParameterValue p in cfg.Parameters)
                    {
                        // The name match is ordinal and case-sensitive. A value counts as set when
                        // its string form is not empty, so a null Value, which Convert.ToString
                        // turns into "", counts as missing and the number 0, giving "0", counts as
                        // set. Duplicate entries need only one non-empty match.
                        if (d.ParameterName.Equals(p.ParamDefName) && !String.IsNullOrEmpty(Convert.ToString(p.Value)))
                        {
                            isSet = true;
                        }
                    }

                    if (!isSet)
                    {
                        // Falls back to Module.Name only when DisplayName is null, not when it is
                        // empty. Example message: "Scan: Path is a required field."
                        this.OnValidationError(string.Format("{0}: {1} is a required field.", Definition.DisplayName ?? Module.Name, d.ParameterName));
                    }
                }
            }
        }

        public class FilterModule
        {
            private VersionSelector module;
            private Object configuration;

            /// <summary>
            /// XmlSerializer calls this constructor and then sets only the properties whose
            /// elements it finds. A filter read from XML without a module or config element keeps
            /// the "xpath" module and the empty parameter list set here.
            /// </summary>
            public FilterModule()
            {
                // default it to xpath with empty parameters
                ParameterListModuleConfig xpathConfig = new ParameterListModuleConfig();
                xpathConfig.Parameters = new ParameterList();
                Configuration = xpathConfig;
                Module = new VersionSelector("xpath");
            }

            /// <summary>
            /// Assigns the fields with no defaults, so null arguments stay null.
            /// </summary>
            public FilterModule(VersionSelector module, Object config)
            {
                this.module = module;
                configuration = config;
            }

            [XmlElement("module")]
            public VersionSelector Module
            {
                get
                {
                    return module;
                }
                set
                {
                    module = value;
                }
            }

            [XmlElement("config")]
            public Object Configuration
            {
                get
                {
                    return configuration;
                }
                set
                {
                    configuration = value;
                }
            }
        }

        /// <summary>
        /// A named subclass gives Filters a concrete collection type. The XmlArray and XmlArrayItem
        /// attributes on Filters name its "filters" wrapper and "filter" items.
        /// </summary>
        public class FilterModuleList : List<FilterModule>
        {
            public FilterModuleList() { }
        }
    }
}
