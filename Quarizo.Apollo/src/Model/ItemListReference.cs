/*
 * Points to an item list by schema location, generator, generator version and href, all written as
 * attributes of "itemlist-ref". IssueListReference adds no members of its own. AnalysisConfig
 * holds a command and a list of input strings. Its nested Parameters type describes input and
 * output type lists and a field list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Quarizo;
namespace Quarizo.Model
{
    [XmlRoot("itemlist-ref")]
    [Serializable]
    public class ItemListReference : IItemList
    {
        private string generator;
        private string schemaLocation;
        private string generatorVersion;
        private string address;

        public ItemListReference()
        {
        }
        /// <summary>
        /// Sets only the schema location; generator, version and address stay null.
        /// </summary>
        public ItemListReference(string schema)
        {
            this.ItemSchemaLocation = schema;
        }

        [XmlAttribute("generator")]
        public string Generator
        {
            get { return generator; }
            set { generator = value; }
        }

        [XmlAttribute("itemSchemaLocation")]
        public string ItemSchemaLocation
        {
            get { return this.schemaLocation; }
            set { this.schemaLocation = value; }
        }

        [XmlAttribute("generatorVersion")]
        public string GeneratorVersion
        {
            get { return generatorVersion; }
            set { generatorVersion = value; }
        }

        [XmlAttribute("href")]
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
    }

    [Serializable]
    public class IssueListReference : ItemListReference
    {
        public IssueListReference()
            : base() { }
    }

    /// <summary>
    /// All members start null; Inputs serializes as an "inputs" element holding one "input" element
    /// per string.
    /// </summary>
    public class AnalysisConfig
    {
        private string command;

        [XmlElement("command")]
        public string Command
        {
            get { return command; }
            set { command = value; }
        }

        private InputList inputs;

        [XmlArray("inputs")]
        [XmlArrayItem("input")]
        public InputList Inputs { get => inputs;
            set => inputs = value; }
        public class InputList : List<string>
        {
            public InputList()
                : base() { }

        }

        public class Parameters
        {
            private MimeTypeList inputTypes;

            /// <summary>
            /// Both type lists use a wrapper element, "input" or "output", holding "type" items.
            /// </summary>
            [XmlArray("input")]
            [XmlArrayItem("type")]
            public MimeTypeList InputTypes { get => inputTypes;
                set => inputTypes = value; }
            private MimeTypeList outputTypes;

            [XmlArray("output")]
            [XmlArrayItem("type")]
            public MimeTypeList OutputTypes { get => outputTypes;
                set => outputTypes = value; }
            private ParamFieldList fields;

            /// <summary>
            /// XmlElement on a list writes one "field" element per entry, with no wrapper element.
            /// </summary>
            [XmlElement("field")]
            public ParamFieldList Fields { get => fields;
                set => fields = value; }

            public class ParamFieldList : List<string>
            {
                public ParamFieldList()
                    : base() { }
            }
        }
    }
}
