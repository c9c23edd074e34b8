/*
 * Models an indicators-of-compromise database as an XML root with a schema location, version,
 * creation text and a list of signatures. Loading and saving both go through Quarizo.Xsl, using
 * one XSLT for reading and another for writing. Each operation then records the path it used in
 * SourceUri. Replacing the signature list raises TIPIndicatorsChanging before the swap and
 * TIPIndicatorsChanged after it. Signature extends Indicator with a list of group names built from
 * the indicator's label attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [XmlRoot("IndicatorsOfCompromise")]
    public class IOCDatabase
    {
        private const string XmlDeserializeXsltPath = "IOCtomirIndicators.xslt";
        private const string XmlSerializeXsltPath = "mirIndicatorsToIOC.xslt";

        public static IOCDatabase XmlDeserialize(string path)
        {
            IOCDatabase result = (IOCDatabase)Quarizo.Xsl.XmlDeserialize(XmlDeserializeXsltPath, path, typeof(IOCDatabase));
            result.SourceUri = path;
            return result;
        }

        public static void XmlSerialize(string path, IOCDatabase instance)
        {
            Quarizo.Xsl.XmlSerialize(XmlSerializeXsltPath, path, instance, null);
            // The path is recorded only after the write returns, so SourceUri points at the file
            // this instance was last saved to.
            instance.SourceUri = path;
        }

        /// <summary>
        /// Kept out of the XML; it only records where this instance was loaded from or saved to.
        /// </summary>
        [XmlIgnore]
        public string SourceUri { get; set; }

        [XmlAttribute("itemSchemaLocation")]
        public string ItemSchemaLocation { get; set; }

        [XmlAttribute("version")]
        public string Version { get; set; }

        /// <summary>
        /// The creation value is held as raw text, and no date parsing happens here.
        /// </summary>
        [XmlAttribute("created")]
        public string CreatedString { get; set; }

        SignatureList tipIndicators;
        [XmlArray("SignatureList"), XmlArrayItem("SignatureItem")]
        public SignatureList TIPIndicators
        {
            get { return tipIndicators; }
            set
            {
                // Changing fires before the field is replaced, so handlers still see the old list.
                // Both events fire even when the same list is assigned again.
                OnTIPIndicatorsChanging();
                tipIndicators = value;
                OnTIPIndicatorsChanged();
            }
        }
        public event EventHandler TIPIndicatorsChanged;
        protected virtual void OnTIPIndicatorsChanged()
        {
            EventHandler handler = TIPIndicatorsChanged;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }

        public event EventHandler TIPIndicatorsChanging;
        protected virtual void OnTIPIndicatorsChanging()
        {
            EventHandler handler = TIPIndicatorsChanging;
            if (null == handler) return;
            handler(this, EventArgs.Empty);
        }

        public class Signature : Indicator
        {
            [XmlArray("GroupList"), XmlArrayItem("GroupItem")]
            public GroupList Groups { get; set; }

            /// <summary>
            /// Copies the indicator's data with UpdateFrom, then builds Groups with one GroupItem
            /// for each label attribute name.
            /// </summary>
            public static Signature FromIndicator(Indicator i)
            {
                Signature result = new Signature();
                result.UpdateFrom(i);
                // If the source's Attributes are not loaded, Update() is called on the source
                // first. If they are still null after that, Groups stays null.
                if (null == i.Attributes)
                    i.Update();
                if (null != i.Attributes)
                {
                    // The list is taken from the source, whose attributes may have been loaded
                    // only after the copy was made.
                    IList list = i.Attributes.GetList();
                    GroupList groups = new GroupList();
                    // The foreach casts each element to LabelAttribute, so an element of any other
                    // type throws InvalidCastException.
                    foreach (LabelAttribute attr in list)
                    {
                        GroupItem item = new GroupItem();
                        item.GroupName = attr.Name;
                        groups.Add(item);
                    }
                    result.Groups = groups;
                }

                return result;
            }

            public class GroupItem
            {
                [XmlText]
                public string GroupName { get; set; }
            }

            public class GroupList : List < GroupItem >
            {
                public GroupItem this [ string name ]
                {
                    get
                    {
                        // Returns the first group whose name matches exactly, or null when none
                        // does.
                        return Find( group => ( group.GroupName == name ) );
                    }
                }
            }
        }

        public class SignatureList : List<Signature>
        {
        }
    }
}
