#region Using directives


using System;

#endregion

namespace Quarizo.Model {
    /// <summary>
    /// Defines a parameter for a FieldMap.
    /// </summary>
    [Serializable]
    public class FieldMapParameterDefinition {

        /// <summary>
        /// Describes one mapping between a document field and its types, as a task parameter.
        /// </summary>
        private string documentName;
        private string documentTypeString;
        private string fieldName;
        private string fieldTypeString;
        private bool isRequired;
        private bool isRepeatable;
        private string usage;


        /// <summary>
        /// Creates a new instance of FieldMapParameterDefinition
        /// </summary>
        public FieldMapParameterDefinition() {
        }

        /// <summary>
        /// Creates a new instance of FieldMapParameterDefinition
        /// </summary>
        /// <param name="documentName"></param>
        /// <param name="documentType"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldType"></param>
        /// <param name="isRequired"></param>
        /// <param name="isRepeatable"></param>
        /// <param name="usage"></param>
        public FieldMapParameterDefinition(string documentName, Type documentType, string fieldName, Type fieldType, bool isRequired, bool isRepeatable, string usage) {
            // The types are stored only by their short Name, so types with the same name in
            // different namespaces compare equal; a null type throws here.
            this.documentName = documentName;
            this.documentTypeString = documentType.Name;
            this.fieldName = fieldName;
            this.fieldTypeString = fieldType.Name;
            this.isRequired = isRequired;
            this.isRepeatable = isRepeatable;
            this.usage = usage;
        }

        /// <summary>
        /// Usage text arrives with line breaks as the literal text "&amp;#xA;"; this turns them
        /// back into real new lines. Null usage gives an empty string.
        /// </summary>
        public string FormatUsage() {
            if (usage == null)
                return string.Empty;
            return usage.Replace("&#xA;", Environment.NewLine);
        }

        /// <summary>
        /// Gets or sets Document Name
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("documentname")]
        public string DocumentName {
            get { return documentName; }
            set { documentName = value; }
        }


        /// <summary>
        /// Gets or sets Document type string
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("docuemnttype")]
        public string DocumentTypeString {
            get { return documentTypeString; }
            set { documentTypeString = value; }
        }


        /// <summary>
        /// Gets or sets field name
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("fieldname")]
        public string FieldName {
            get { return fieldName; }
            set { fieldName = value; }
        }


        /// <summary>
        /// Gets or sets the field type string
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("fieldtype")]
        public string FieldTypeString {
            get { return fieldTypeString; }
            set { fieldTypeString = value; }
        }


        /// <summary>
        /// Gets or sets if the field is Required
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("required")]
        public bool IsRequired {
            get { return isRequired; }
            set { isRequired = value; }
        }


        /// <summary>
        /// Gets or sets if the field is repeatable
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("repeatable")]
        public bool IsRepeatable {
            get { return isRepeatable; }
            set { isRepeatable = value; }
        }


        /// <summary>
        /// Gets or sets usage information for the field
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("usage")]
        public string Usage {
            get { return usage; }
            set { usage = value; }
        }

        /// <summary>
        /// Usage is left out, so two definitions that differ only in help text count as equal.
        /// </summary>
        public override bool Equals(object obj) {
            FieldMapParameterDefinition fieldDef = obj as FieldMapParameterDefinition;
            if (fieldDef == null)
                return false;

            return (Object.Equals(this.documentName, fieldDef.documentName) &&
                Object.Equals(this.documentTypeString, fieldDef.documentTypeString) &&
                Object.Equals(this.fieldName, fieldDef.fieldName) &&
                Object.Equals(this.fieldTypeString, fieldDef.fieldTypeString) &&
                Object.Equals(this.isRequired, fieldDef.isRequired) &&
                Object.Equals(this.isRepeatable, fieldDef.isRepeatable));
        }

        /// <summary>
        /// Hashes only the document name, which Equals also compares, so equal objects always hash
        /// alike; a null name hashes to 0.
        /// </summary>
        public override int GetHashCode() {
            if (documentName == null)
                return 0;
            return this.documentName.GetHashCode();
        }

        /// <summary>
        /// String list type
        /// </summary>
        public static Type StringList {
            get { return typeof(string[]); }
        }

        /// <summary>
        /// Arguments are out of order on purpose: {4} and {5} place field name and type after the
        /// document ones, e.g. "Doc-Field (String-Int32 required)".
        /// </summary>
        public override string ToString() {
            return string.Format("{0}-{4} ({1}-{5} {2}{3})",
                this.DocumentName, this.DocumentTypeString, 
                this.IsRequired ? " required" : string.Empty,
                this.IsRepeatable ? " repeatable" : string.Empty,
                this.FieldName, this.FieldTypeString);
        }
    }
}
