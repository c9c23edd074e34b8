/*
 * Serializes a list of Issue entries under the IssueList root, adding four string attributes on
 * the root element, and provides a static helper that turns a list into one text block.
 */
using System.Xml.Serialization;
using System;

namespace Quarizo.Model
{
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "issues")]
    [XmlRoot("IssueList")]
    public class IssueList : XmlList<Issue>
    {
        /// <summary>
        /// Each field maps to an XML attribute, not an element; a null value leaves its attribute
        /// out of the output.
        /// </summary>
        private string _ItemSchemaLocation;
        private string _Generator;
        private string _GeneratorVersion;
        private string _Address;

        [XmlAttribute("itemSchemaLocation")]
        public string ItemSchemaLocation
        {
            get
            {
                return _ItemSchemaLocation;
            }
            set
            {
                _ItemSchemaLocation = value;
            }
        }

        [XmlAttribute("generator")]
        public string Generator
        {
            get
            {
                return _Generator;
            }
            set
            {
                _Generator = value;
            }
        }

        [XmlAttribute("generatorVersion")]
        public string GeneratorVersion
        {
            get
            {
                return _GeneratorVersion;
            }
            set
            {
                _GeneratorVersion = value;
            }
        }

        [XmlAttribute("href")]
        public string Address
        {
            get
            {
                return _Address;
            }
            set
            {
                _Address = value;
            }
        }

        /// <summary>
        /// Hands the list and Environment.NewLine to CollectionUtils.Join and returns its result,
        /// so entries come out separated by the platform line break.
        /// </summary>
        public static string GetDescription(IssueList il)
        {
            return CollectionUtils.Join(il, Environment.NewLine);
        }
    }
}
