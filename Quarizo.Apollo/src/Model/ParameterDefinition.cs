#region Using directives



using System;
using System.Collections.Generic;

#endregion

namespace Quarizo.Model {
    /// <summary>
    /// Defines a parameter. This would be used by a task to indicate to the client 
    /// what parameters it (the task) requires to operate correctly.
    /// </summary>
    [Serializable]
    public class ParameterDefinition {

        private string name;
        private string title;
        private string context;
        private string parameterTypeString;
        private bool isRequired;
        private bool isRepeatable;
        private string usage;
        private ValueList definedValues;
        private ValueList suggestedValues;
        private object defaultValue;

        /// <summary>
        /// Creates a new instance of ParameterDefinition
        /// </summary>
        public ParameterDefinition() {
        }

        /// <summary>
        /// Creates a new instance of ParameterDefinition
        /// </summary>
        /// <param name="name"></param>
        /// <param name="type"></param>
        /// <param name="isRequired"></param>
        /// <param name="isRepeatable"></param>
        /// <param name="usage"></param>
        public ParameterDefinition(string name, Type type, bool isRequired, bool isRepeatable, string usage) {
            // Only the short type Name is kept, e.g. typeof(string[]) gives "String[]"; a null
            // type throws.
            this.ParameterName = name;
            this.ParameterTypeString = type.Name;
            this.IsRequired = isRequired;
            this.IsRepeatable = isRepeatable;
            this.Usage = usage;
        }

        /// <summary>
        /// Gets or sets the name of the parameter
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("name")]
        public string ParameterName {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// User friendly parameter title. Defaults to name
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("title")]
        public string Title {
            get { return this.title; }
            set { this.title = value; }
        }

        /// <summary>
        /// Gets the display name to use. This will be the Title if populated, otherwise the parameter Name.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string DisplayName {
            get {
                // An empty title is not null, so it is shown as is rather than falling back to the
                // name.
                return this.Title ?? this.ParameterName;
            }
        }

        /// <summary>
        /// Some enumeration of the context
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("context")]
        public string Context {
            get { return this.context; }
            set { this.context = value; }
        }


        /// <summary>
        /// Gets or sets the type of the parameter. This is a converted native type as a string.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("type")]
        public string ParameterTypeString {
            get { return this.parameterTypeString; }
            set { this.parameterTypeString = value; }
        }


        /// <summary>
        /// Gets or sets if the parameter is Required
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("required")]
        public bool IsRequired {
            get { return this.isRequired; }
            set { this.isRequired = value; }
        }


        /// <summary>
        /// Gets or sets if the parameter is Repeatable
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("repeatable")]
        public bool IsRepeatable {
            get { return this.isRepeatable; }
            set { this.isRepeatable = value; }
        }


        /// <summary>
        /// Gets or sets usage information for the parameter
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("usage")]
        public string Usage {
            get { return this.usage; }
            set { this.usage = value; }
        }

        /// <summary>
        /// Gets or sets the list of defined parameters used in a collection. This is 
        /// only used when there is a limited set of possible values for this 
        /// parameter.
        /// </summary>
        [System.Xml.Serialization.XmlArray("restrictedToValues"), System.Xml.Serialization.XmlArrayItem("param")]
        public ValueList DefinedValues {
            get { return this.definedValues; }
            set { this.definedValues = value; }
        }

        /// <summary>
        /// Gets or sets the list of defined parameters used in a list. This 
        /// is a suggestion to the user as to the possible values of this 
        /// parameter.
        /// </summary>
        [System.Xml.Serialization.XmlArray("suggestedValues"), System.Xml.Serialization.XmlArrayItem("value")]
        public ValueList SuggestedValues {
            get { return this.suggestedValues; }
            set { this.suggestedValues = value; }
        }

        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("defaultValue")]
        public object DefaultValue {
            // Typed as object, so XmlSerializer writes an xsi:type on the element and can only
            // read back types it knows.
            get { return this.defaultValue; }
            set { this.defaultValue = value; }
        }

        /// <summary>
        /// Indicates if this parameter has a default form value that's set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool HasDefaultValue {
            // True for any non-null value, including an empty string or zero.
            get { return this.DefaultValue != null; }
        }

        /// <summary>
        /// Creates a value for the parameter listed.
        /// </summary>
        /// <param name="value">the value</param>
        /// <returns></returns>
        public ParameterValue CreateValue(object value) {
            ParameterValue pv = new ParameterValue(this.ParameterName, value);
            return pv;
        }

        /// <summary>
        /// Replaces encoded line feeds in the usage information with new lines.
        /// </summary>
        /// <returns></returns>
        public string FormatUsage() {
            if (this.Usage == null)
                return string.Empty;
            return this.Usage.Replace("&#xA;", Environment.NewLine);
        }

        /// <summary>
        /// Title, context, usage and value lists are ignored; only name, type string and the two
        /// flags decide equality.
        /// </summary>
        public override bool Equals(object obj) {
            ParameterDefinition paramDef = obj as ParameterDefinition;
            if (paramDef == null)
                return false;
            return (Object.Equals(this.ParameterName, paramDef.ParameterName) &&
                Object.Equals(this.ParameterTypeString, paramDef.ParameterTypeString) &&
                Object.Equals(this.IsRequired, paramDef.IsRequired) &&
                Object.Equals(this.IsRepeatable, paramDef.IsRepeatable));
        }

        /// <summary>
        /// Hashes only the name, which Equals also compares, so equal definitions always share a
        /// hash; a null name hashes to 0.
        /// </summary>
        public override int GetHashCode() {
            if (ParameterName == null)
                return 0;
            return this.ParameterName.GetHashCode();
        }

        /// <summary>
        /// String list type
        /// </summary>
        public static Type StringList {
            get { return typeof(String[]); }
        }

        public override string ToString() {
            return string.Format("{0} ({1}{2}{3})",
                this.ParameterName, this.ParameterTypeString,
                this.IsRequired ? " required" : string.Empty,
                this.IsRepeatable ? " repeatable" : string.Empty);
        }

        #region ValueList

        /// <summary>
        /// Represents a predefined value list for the parameter definition.
        /// </summary>
        public class ValueList: List<ParameterValue> {
        }

        #endregion
    }
}
