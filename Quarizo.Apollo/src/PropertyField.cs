/*
 * Wraps a reflected property and derives its display, XML and search metadata through a chain of
 * change events. Setting Property sets DisplayName and CustomAttributes. Setting CustomAttributes
 * runs UpdateFromCustomAttributes, which can set NodeName, the display attributes, the type
 * converter and the Term. Each NodeName change fills any missing Term keyword as "XmlRoot/node",
 * and each new default display attribute sets DisplayType. The constructor subscribes all handlers
 * before anything is assigned, so new PropertyField(pi) runs the whole chain at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
namespace Quarizo
{
    public class PropertyField
    {
        private DisplayAttribute defaultDisplayAttribute;
        public DisplayAttribute DefaultDisplayAttribute
        {
            get { return defaultDisplayAttribute; }
            set
            {
                defaultDisplayAttribute = value;
                // Assigning through the property raises DefaultDisplayAttributeChanged, so
                // DisplayType follows the new attribute's Type.
                OnDefaultDisplayAttributeChanged();
            }
        }
        /// <summary>
        /// For presentation purposes, this PropertyField can get custom attributes from 
        /// a DisplayAttribute.  Set the attribute's Context to identify which types are 
        /// returned.  If a context does not exist for a call to GetDisplay(), then
        /// the DefaultDisplayAttribute is returned.
        /// </summary>
        public event EventHandler DefaultDisplayAttributeChanged;
        protected virtual void OnDefaultDisplayAttributeChanged()
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null delegate to invoke.
            EventHandler handler = this.DefaultDisplayAttributeChanged;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keyed by the Context of each Display attribute that has one; GetDisplay falls back to
        /// DefaultDisplayAttribute for any other context.
        /// </summary>
        private Dictionary<string, DisplayAttribute> displayAttributesByContext;
        public Dictionary<string, DisplayAttribute> DisplayAttributesByContext
        {
            get { return displayAttributesByContext; }
            set { displayAttributesByContext = value; }
        }

        private TypeConverter defaultTypeConverter=null;
        public TypeConverter DefaultTypeConverter
        {
            get { return defaultTypeConverter; }
            set { defaultTypeConverter = value; }
        }

        private bool show = true;

        public PropertyField()
        {
            PropertyChanged += new EventHandler(PropertyField_PropertyChanged);
            CustomAttributesChanged += new EventHandler(PropertyField_CustomAttributesChanged);
            NodeNameChanged += new EventHandler(PropertyField_NodeNameChanged);
            DefaultDisplayAttributeChanged+=new EventHandler(PropertyField_DefaultDisplayAttributeChanged);
        }

        private void PropertyField_DefaultDisplayAttributeChanged(object sender, EventArgs e)
        {
            // A null default attribute leaves DisplayType at its previous value.
            if (null == DefaultDisplayAttribute) return;
            DisplayType = DefaultDisplayAttribute.Type;
        }

        /// <summary>
        /// Chain for one property: Property set, then DisplayName and CustomAttributes, then
        /// attribute parsing that may set NodeName and Term, then NodeName defaults to the property
        /// name if no XML attribute named it.
        /// </summary>
        public PropertyField(PropertyInfo pi)
            : this()
        {
            Property = pi;
        }

        /// <summary>
        /// Inherited XmlRoot attributes count; an empty ElementName falls back to the type name, so
        /// TimelineItem gives "TimelineItem" and ModuleDefinition gives "moduledef".
        /// </summary>
        public static string GetXmlRoot(Type t)
        {
            object[] attrs = t.GetCustomAttributes(typeof(XmlRootAttribute), true);
            if (attrs.Length > 0)
            {
                XmlRootAttribute xra = (XmlRootAttribute) attrs[0];
                return string.IsNullOrEmpty(xra.ElementName) ? t.Name : xra.ElementName;
            }
            else return t.Name;
        }

        /// <summary>
        /// Builds the keyword from the reflected type's XML root and NodeName with AttributePrefix
        /// trimmed from both ends. Example: TimelineItem.Source named "resourcehref" gives
        /// "TimelineItem/resourcehref", and VersionSelector.Name named "%name" gives
        /// "VersionSelector/name". Keyword and XsType are filled only when null, so a
        /// SearchTermAttribute value or the first NodeName wins.
        /// </summary>
        private void PropertyField_NodeNameChanged(object sender, EventArgs e)
        {
            string keyword = string.Format("{0}/{1}",
                GetXmlRoot(this.Property.ReflectedType),
                NodeName.Trim(new char[]{AttributePrefix}));
            SearchTerm st = this.Term;
            if (null == st) st = new SearchTerm();
            if (null == st.Keyword) st.Keyword = keyword;
            if (null == st.XsType) st.XsType = DataFormat.GetXsType(this.Property.PropertyType);
            this.Term=st;
        }

        public DisplayAttribute GetDisplay(string context)
        {
            // Returns the default when there is no dictionary, no context or no entry for the
            // context; this can be null.
            if (null == DisplayAttributesByContext || null == context || !DisplayAttributesByContext.ContainsKey(context)) return DefaultDisplayAttribute;
            else return DisplayAttributesByContext[context];
        }

        public bool GetVisible(string context)
        {
            DisplayAttribute a = GetDisplay(context);
            // A property with no display attribute counts as visible.
            if (null == a) return true;
            return !a.Hide;
        }

        private string nodeName;
        public string NodeName
        {
            get { return nodeName; }
            set
            {
                nodeName = value;
                OnNodeNameChanged();
            }
        }
        public event EventHandler NodeNameChanged;
        protected virtual void OnNodeNameChanged()
        {
            EventHandler handler = this.NodeNameChanged;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        private SearchTerm term=null;
        public SearchTerm Term
        {
            get { return this.term; }
            set { term = value; }
        }
        
        /// <summary>
        /// Attributes are read in list order, so a later XmlElement or XmlAttribute overrides an
        /// earlier NodeName. Any assignment to NodeName also fires the Term-building handler.
        /// </summary>
        public static void UpdateFromCustomAttributes(PropertyField pf, IEnumerable<object> attrs)
        {
            if (null == attrs) return;
            foreach (object attr in attrs)
            {
                XmlIgnoreAttribute xia = attr as XmlIgnoreAttribute;
                if (null != xia)
                {
                    pf.XmlIgnore = true;
                }
                XmlElementAttribute xea = attr as XmlElementAttribute;
                if (null != xea)
                {
                    if (!string.IsNullOrEmpty(xea.ElementName)) pf.NodeName = xea.ElementName;
                }
                XmlAttributeAttribute xaa = attr as XmlAttributeAttribute;
                if (null != xaa)
                {
                    // An XML attribute is stored with the prefix, so [XmlAttribute("name")] gives
                    // "%name" and an unnamed one gives "%" plus the property name.
                    pf.NodeName = string.Format("{0}{1}", AttributePrefix, string.IsNullOrEmpty(xaa.AttributeName) ? pf.Property.Name : xaa.AttributeName);
                }
                DisplayAttribute da = attr as DisplayAttribute;
                if (null != da)
                {
                    // The dictionary is created on the first Display attribute, even a default
                    // one; two attributes with the same Context make Dictionary.Add throw
                    // ArgumentException.
                    if(null==pf.DisplayAttributesByContext) pf.DisplayAttributesByContext=new Dictionary<string,DisplayAttribute>();
                    if (null == da.Context) pf.DefaultDisplayAttribute = da;
                    else pf.DisplayAttributesByContext.Add(da.Context, da);
                }
                TypeConverterAttribute ta = attr as TypeConverterAttribute;
                if (null != ta)
                {
                    // An unresolvable converter type name throws ApplicationException labelled
                    // with DisplayName. ReferenceConverter's constructor needs the property type,
                    // so it is given one; the field is written directly and no event is raised.
                    Type tt = Type.GetType(ta.ConverterTypeName);
                    if (null == tt) throw new ApplicationException(string.Format("{0}: Cannot create TypeConverter from {1}", pf.DisplayName, ta.ConverterTypeName));
                    if (tt == typeof(ReferenceConverter)) pf.defaultTypeConverter = Activator.CreateInstance(tt, pf.Property.PropertyType) as TypeConverter;
                    else pf.defaultTypeConverter = Activator.CreateInstance(tt) as TypeConverter;
                }
                SearchTermAttribute sta = attr as SearchTermAttribute;
                if (null != sta)
                {
                    // SearchTermAttribute values overwrite whatever the NodeName handler filled,
                    // and its Type is mapped through DataFormat.GetXsType.
                    if (null == pf.term) pf.term = new SearchTerm();
                    if (null != sta.Keyword) pf.term.Keyword = sta.Keyword;
                    if (null != sta.Type) pf.term.XsType = DataFormat.GetXsType(sta.Type);
                }
                
            }
        }

        private void PropertyField_CustomAttributesChanged(object sender, EventArgs e)
        {
            UpdateFromCustomAttributes(this, CustomAttributes);
        }

        /// <summary>
        /// The prefix is read when NodeName is built and again when it is trimmed, so it has to be
        /// set before fields are created for the two steps to match.
        /// </summary>
        public static char AttributePrefix='%';
        public static bool ShowOnlyDisplayableProperties = false;
        /// <summary>
        /// Lazy iterator over the type's public properties: every enumeration builds new
        /// PropertyFields and runs the full event chain for each.
        /// </summary>
        public static IEnumerable<PropertyField> FromType(Type t)
        {
            foreach (PropertyInfo pi in t.GetProperties())
            {
                PropertyField pf;
                yield return pf = new PropertyField(pi);
            }
        }
        public static PropertyField GetPropertyField(Type t, string propName)
        {
            List<PropertyField> pfs = new List<PropertyField>(FromType(t));
            // Matches the property name exactly and case-sensitively; returns null when no
            // property has that name.
            return pfs.Find(delegate(PropertyField pf) { return pf.property.Name == propName; });
        }
        
        private List<object> customAttributes;
        public List<object> CustomAttributes
        {
            get { return customAttributes; }
            set
            {
                customAttributes = value;
                OnCustomAttributesChanged();
            }
        }
        public event EventHandler CustomAttributesChanged;
        protected virtual void OnCustomAttributesChanged()
        {
            EventHandler handler = this.CustomAttributesChanged;
            if (null != handler) handler(this, EventArgs.Empty);
        }
        void PropertyField_PropertyChanged(object sender, EventArgs e)
        {
            // With no property, every derived value is cleared; setting CustomAttributes to null
            // makes UpdateFromCustomAttributes return at once.
            if (null == Property)
            {
                DisplayName = null;
                DisplayType = null;
                CustomAttributes = null;
                Term = null;
            }
            else
            {
                DisplayName = Property.Name;
                CustomAttributes = new List<object>(Property.GetCustomAttributes(true));
                // A NodeName set earlier, or set by an XML attribute just now, is kept; only a
                // null NodeName defaults to the property name.
                if (null == NodeName) NodeName = Property.Name;
            }
        }

        private PropertyInfo property;
        public PropertyInfo Property
        {
            get { return property; }
            set
            {
                property = value;
                OnPropertyChanged();
            }
        }
        public event EventHandler PropertyChanged;
        protected virtual void OnPropertyChanged()
        {
            EventHandler handler = this.PropertyChanged;
            if (null != handler) handler(this, EventArgs.Empty);
        }

        public bool XmlIgnore { get; set; }

        private string displayName;
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
            }
        }

        private Type displayType;
        public Type DisplayType
        {
            get { return displayType; }
            set
            {
                displayType = value;
            }
        }

        public bool Show
        {
            get { return show; }
            set { show = value; }
        }

        public override bool Equals(object obj)
        {
            PropertyField pf = obj as PropertyField;
            if (null == pf || this == null) return false;
            if (null == DisplayName || null == NodeName || null == Property) return false;
            // DisplayType is compared by reference and the strings ordinally; GetHashCode uses
            // only the property, which equal fields share.
            return DisplayType == pf.DisplayType
                && DisplayName.Equals(pf.DisplayName)
                && NodeName.Equals(pf.NodeName)
                && Property.Equals(pf.Property);
        }
        public override int GetHashCode()
        {
            if (null == property) return 0;
            return property.GetHashCode();
        }
        public override string ToString()
        {
            // Puts DisplayName before the runtime type name, for example "Source
            // (Quarizo.PropertyField)".
            return string.Format("{1} ({0})", base.ToString(), DisplayName);
        }
    }
}
