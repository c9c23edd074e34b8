using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Quarizo.Web.Atom;
using System.Xml;

namespace Quarizo.Model
{
	/// <summary>
	/// Object to build a view item from a Atom entry.
	/// </summary>
	public class ViewItemBuilder
	{
        #region Properties

        // List of standard fields for this item
        private ViewFieldDefinitionList viewFieldDefinitionList;
        public ViewFieldDefinitionList ViewFieldDefinitions
        {
            get { return viewFieldDefinitionList; }
            set { viewFieldDefinitionList = value; }
        }

        #endregion //End properties

        #region public methods

        /// <summary>
        /// Build a structered object from an XML element
        /// </summary>
        public ViewItem BuildViewItem(Entry entry)
        {
            // Any missing input aborts the whole build, so no partial item is ever returned for a
            // null entry, null foreign elements or no field definitions.
            if (entry == null)
                throw new NullReferenceException("entry");
            if (entry.ForeignElements == null)
                throw new NullReferenceException("entry.ForeignElements");
            if (ViewFieldDefinitions == null)
                throw new NullReferenceException("this.ViewFieldDefinitions");

            ViewItem newItem = new ViewItem();
            // The links are shared with the entry, not copied, so changes through either object
            // show in both.
            newItem.Links = entry.Links;
            ViewFieldList newFieldList = new ViewFieldList();

            ViewField fld;
            XmlAttribute attrName;
            ViewFieldDefinition fieldDef;
            XmlAttribute attrValue, attrType;

            // Iterate through each of the element attributes and look for "bag nodes"
            foreach (XmlElement node in entry.ForeignElements)
            {
                // Only child nodes of each foreign element become fields; an element without
                // children adds nothing.
                if (node.HasChildNodes)
                {
                    // Grab each of the field items from this node and add to the list
                    // Iterate through the items in this packet
                    foreach (XmlNode item in node.ChildNodes)
                    {
                        // Create a new field and store item
                        fld = new ViewField();

                        // Get the name of this field and find its definition
                        if (item.Attributes != null)
                        {
                            // See if the field has a valid name
                            attrName = item.Attributes["name"];
                            // A child without a non-empty name, or whose name has no definition,
                            // is dropped silently rather than kept as an undefined field.
                            if (attrName == null || string.IsNullOrEmpty(attrName.Value))
                                continue;

                            // Find our definition
                            fieldDef = viewFieldDefinitionList.GetiewFieldDefinition(attrName.Value);
                            if (fieldDef == null)
                                continue;

                            // Add the description
                            fld.Definition = fieldDef;

                            // See if there is a value of the packet
                            attrValue = item.Attributes["value"];
                            if (attrValue == null)
                            {
                                // A missing value attribute still adds the field, with a null
                                // value, so the column exists even when empty.
                                fld.Value = null;
                            }
                            else
                            {
                                // Make sure we should have a value and then add it
                                attrType = item.Attributes["type"];
                                if (attrType == null)
                                {
                                    fld.Value = attrValue.Value;
                                }
                                else
                                {
                                    if (attrType.Value == "xs:dateTime")
                                    {
                                        // Dates are normalised to UTC round-trip text, e.g.
                                        // "2010-05-01T10:00:00+02:00" becomes
                                        // "2010-05-01T08:00:00.0000000Z". A value DateTime.Parse
                                        // cannot read throws and fails the whole item.
                                        fld.Value = string.Format("{0:o}", DateTime.Parse(attrValue.Value).ToUniversalTime());
                                    }
                                    else
                                    {
                                        // Any other declared type is kept as the raw attribute
                                        // text.
                                        fld.Value = attrValue.Value;
                                    }
                                }
                            }

                            // Finally, store the value
                            newFieldList.Add(fld);
                        }
                    }
                }
            }

            // Store our value
            newItem.ViewFields = newFieldList;

            return newItem;
        }

        #endregion //End public methods
    }
}
