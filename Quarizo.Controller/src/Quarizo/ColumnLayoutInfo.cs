/*
 * Describes how a data grid lays out the columns for one type. ColumnLayoutInfo holds one column's
 * settings, ColumnLayoutInfoCollection and ColumnLayoutInfoList hold several, and GridLayoutInfo
 * pairs a list with a type string and a context. NamedResourceGridLayoutGenerator fills
 * GridLayoutInfo.Layout with one ColumnLayoutInfo per chosen property. It uses the list's
 * property-name lookups to skip or replace columns it has already placed. XmlSerializer leaves out
 * properties marked XmlIgnore, so after a round trip they keep their field defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Quarizo
{
    /// <summary>
    /// Base class for storing DataGrid column style auto-generated from schema
    /// </summary>
    public class ColumnLayoutInfo : ICloneable
    {
        #region DisplayIndex
        /// <summary>
        /// Position of the column; NamedResourceGridLayoutGenerator sets it either from a
        /// DisplayAttribute's Priority or from a running counter that starts at 0.
        /// </summary>
        public int? DisplayIndex
        {
            get { return displayIndex; }
            set { displayIndex = value; }
        }
        private int? displayIndex;
        #endregion

        #region DisplayType
        public CustomType DisplayType
        {
            get { return displayType; }
            set { displayType = value; }
        }
        private CustomType displayType;
        #endregion

        #region Width
        public int? Width
        {
            get { return width; }
            set { width = value; }
        }
        private int? width;
        #endregion

        #region PropertyName
        /// <summary>
        /// Name of the bound property; ColumnLayoutInfoList finds and removes columns by an exact,
        /// case-sensitive comparison with this value.
        /// </summary>
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }
        private string propertyName;
        #endregion

        #region Title
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        private string title;
        #endregion

        #region ColumnType
        public CustomInstance ColumnType
        {
            get { return columnType; }
            set { columnType = value; }
        }
        private CustomInstance columnType;
        #endregion

        #region TypeConverter
        public CustomType TypeConverter
        {
            get { return typeConverter; }
            set { typeConverter = value; }
        }
        private CustomType typeConverter;
        #endregion

	
        #region UserCanChangeVisible
        /// <summary>
        /// The generator sets this to false for properties without a DisplayAttribute and for
        /// attributes whose Priority is 0.
        /// </summary>
        public bool? UserCanChangeVisible
        {
            get { return userCanChangeVisible; }
            set { userCanChangeVisible = value; }
        }
        private bool? userCanChangeVisible;
        #endregion

        #region ReadOnly
        public bool? ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }
        private bool? readOnly;
        #endregion



        #region Visible
        public bool? Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        /// <summary>
        /// Not serialized, unlike Visible; the two are stored separately and neither setter changes
        /// the other.
        /// </summary>
        [XmlIgnore]
        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; }
        }
        private bool hidden = false;
        private bool? visible;
        #endregion

        #region ColumnIndex
        [XmlIgnore]
        public int ColumnIndex
        {
            get { return columnIndex; }
            set { columnIndex = value; }
        }
        /// <summary>
        /// Starts at -1, and because ColumnIndex is XmlIgnore, a deserialized instance also reads
        /// -1 until a caller assigns it.
        /// </summary>
        private int columnIndex = -1;
        #endregion

        #region ColumnTemplate
        [XmlIgnore]
        public string ColumnTemplate
        {
            get { return columnTemplate; }
            set { columnTemplate = value; }
        }
        private string columnTemplate;
        #endregion

        #region Description
        [XmlIgnore]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        private string description;
        #endregion


        #region SortOrder
        public string SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; }
        }

        private string sortOrder;
        #endregion

        // Override ToString() to make debugging easier
        public override string ToString()
        {
            return DiagnosticUtils.Properties(this, string.Empty, ";", null);
        }

        #region ICloneable Members

        /// <summary>
        /// Returns a new ColumnLayoutInfo with each listed property assigned from this instance, so
        /// later assignments on the copy do not reassign the original's properties.
        /// </summary>
        public object Clone()
        {
            ColumnLayoutInfo toReturn = new ColumnLayoutInfo();
            toReturn.ColumnIndex = this.ColumnIndex;
            toReturn.ColumnType = this.ColumnType;
            toReturn.DisplayIndex = this.DisplayIndex;
            toReturn.DisplayType = this.DisplayType;
            toReturn.PropertyName = this.PropertyName;
            toReturn.ReadOnly = this.ReadOnly;
            toReturn.SortOrder = this.SortOrder;
            toReturn.Title = this.Title;
            toReturn.TypeConverter = this.TypeConverter;
            toReturn.UserCanChangeVisible = this.UserCanChangeVisible;
            toReturn.Visible = this.Visible;
            toReturn.Width = this.Width;
            toReturn.Hidden = this.Hidden;
            return toReturn;
        }

        #endregion
    }

    /// <summary>
    /// Observable list of column settings, so bound views are notified when columns are added or
    /// removed; Name and Title are runtime-only labels excluded from XML.
    /// </summary>
    public class ColumnLayoutInfoCollection : ObservableCollection<ColumnLayoutInfo>, ICloneable
    {
        #region Name
        [XmlIgnore]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string name;
        #endregion

        #region Title
        [XmlIgnore]
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        private string title;
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Each item is cloned through ColumnLayoutInfo.Clone and added in the same order; an empty
        /// collection yields an empty clone.
        /// </summary>
        public object Clone()
        {
            ColumnLayoutInfoCollection clone = new ColumnLayoutInfoCollection();
            foreach (ColumnLayoutInfo cli in this)
            {
                clone.Add((ColumnLayoutInfo)cli.Clone());
            }
            return clone;
        }

        #endregion
    }

    public class ColumnLayoutInfoList : List<ColumnLayoutInfo>
    {
        /// <summary>
        /// Returns every matching column in list order as a new list; the match uses ==, so it is
        /// ordinal and case-sensitive, and a null name matches columns whose PropertyName is null.
        /// </summary>
        public List<ColumnLayoutInfo> FindByProperyName(string name)
        {
            List<ColumnLayoutInfo> cls = this.FindAll(
                delegate(ColumnLayoutInfo cli)
                {
                    return (cli.PropertyName == name);
                });
            return cls;
        }

        /// <summary>
        /// True when at least one column has this PropertyName; the same exact comparison as
        /// FindByProperyName applies.
        /// </summary>
        public bool ContainsPropertyName(string propertyName)
        {
            List<ColumnLayoutInfo> cls = this.FindByProperyName(propertyName);
            return (cls.Count > 0);
        }

        /// <summary>
        /// Removes all matching columns, not only the first, so duplicate entries for a property
        /// disappear together; no match leaves the list unchanged.
        /// </summary>
        public void RemoveByPropertyName(string name)
        {
            this.RemoveAll(
                delegate(ColumnLayoutInfo cli)
                {
                    return (cli.PropertyName == name);
                });
        }
    }

    /// <summary>
    /// Layout for one type in one context; NamedResourceGridLayoutGenerator sets TypeString and
    /// Context only while they are null, so the first type built into an instance names it.
    /// </summary>
    public class GridLayoutInfo
    {
        #region TypeName
        public string TypeString
        {
            get { return typeString; }
            set { typeString = value; }
        }
        private string typeString;
        #endregion

        #region Context
        public string Context
        {
            get { return context; }
            set { context = value; }
        }
        private string context;
        #endregion

        #region Layout
        /// <summary>
        /// Null until a generator or caller assigns it; BuildGridLayout creates an empty
        /// ColumnLayoutInfoList when it finds null.
        /// </summary>
        public ColumnLayoutInfoList Layout
        {
            get { return layout; }
            set { layout = value; }
        }
        private ColumnLayoutInfoList layout;
        #endregion


    }
}
