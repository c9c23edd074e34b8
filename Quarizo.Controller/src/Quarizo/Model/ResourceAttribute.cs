using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Quarizo.Model
{
    /// <summary>
    /// Provides a base class for mutable resource attributes.
    /// </summary>
    [Serializable]
    [Quarizo.DisplayAttribute(SingularNoun = "attribute", ImageKey = "atrribute")]
    [XmlRootAttribute("attribute")]
    public class ResourceAttribute : NamedResource, IListSource, IContentable, IProvideDefaultContainer
    {
        public ResourceAttribute()
            : base()
        {
            // NOTE:
            // We no longer create a container here. Prior to the merge `attributesContainer` was created by default. Creating
            // a container by default was bad, because it causes placeholders to be added to Attributes on deserialization (default is when
            // no Attributes/Attribute elements are defined in the service response). Not creating this causes no presentable issues at this
            // point since all clients will not try to show an attribute unless there are targets ready. If there are no resources, then a property
            // is not defined and doesn't get deserialized/initialized.
        }

        protected override Resource GetContainedResourceByName(string name)
        {
            switch (name)
            {
                // The name "resources" matches the XML element name used for Targets.
                case "resources":
                    return this.Targets;
                default:
                    return base.GetContainedResourceByName(name);
            }
        }

        /// <summary>
        /// Resets the state of all children.
        /// </summary>
        /// <param name="relatedResource">The resource the reset request originated from.</param>
        /// <param name="user">The user that initiated the state change.</param>
        protected override void ResetContainedResources(Resource relatedResource, string user)
        {
            // The targets are reloaded before the base class resets the children.
            if (this.targets != null)
                this.targets.UpdateAsync();

            base.ResetContainedResources(relatedResource, user);
        }

        private TargetResourceContainer targets;
        
        [XmlElement("resources")]
        [DisplayAttribute(Priority = 1, Weight=1, SingularNoun = "Count", ColumnTypeString = "Quarizo.UI.AutoUpdateTextBoxColumn,Quarizo.Foundation.UI", TypeConverterString = "Quarizo.ResourceContainerCountTypeConverter,Quarizo.Foundation.UI")]
        public TargetResourceContainer Targets
        {
            get { return this.targets; }
            set { this.targets = value; }
        }

        private ResourceAttributeDefinition definition;

        [XmlElement("definition")]
        public ResourceAttributeDefinition Definition
        {
            get { return this.definition; }
            set { this.definition = value; }
        }

        [System.ComponentModel.Browsable(false)]
        [XmlElementAttribute("attributes")]
        public override ResourceAttributeContainer Attributes
        {
            get { return base.Attributes; }
            set { base.Attributes = value; }
        }



        /// <summary>
        /// An attribute with no targets container counts as shared. One with a container counts as
        /// shared only when that container has items.
        /// </summary>
        public bool IsShared
        {
            get
            {
                if (this.targets == null)
                    return true;
                return this.targets.HasItems();
            }
        }


        public override void UpdateFrom(object result)
        {
            base.UpdateFrom(result);

            ResourceAttribute attribute = result as ResourceAttribute;
            if (attribute == null)
                return;

            this.definition = attribute.definition;
            // The targets container is shared with the source by reference, not copied, and is
            // then bound to this attribute's controller.
            this.targets = attribute.targets;

            this.BindToMyController(this.targets);
        }

        public override void Update(bool force)
        {
            base.Update(force);
        }

        #region IListSource Members

        [System.ComponentModel.Browsable(false)]
        public bool ContainsListCollection
        {
            get { return false; }
        }

        public System.Collections.IList GetList()
        {
            if (this.Targets == null)
                return null;
            return this.Targets.GetList();
        }
        #endregion

        #region IContentable Members

        [XmlIgnoreAttribute()]
        [System.ComponentModel.Browsable(false)]
        public bool HasContentChildren
        {
            get
            {
                if (this.Targets == null)
                    return false;
                return this.Targets.HasItems();
            }
        }

        [System.ComponentModel.Browsable(false)]
        [XmlIgnoreAttribute()]
        public bool IsContentable
        {
            get { return true; }
        }

        public System.Collections.Generic.IList<IDisplayable> GetContentChildren()
        {
            // Throws when Targets is null, whereas GetList returns null in the same case.
            if (this.Targets == null)
                throw new ArgumentNullException("Targets");

            var list = new List<IDisplayable>();
            // The foreach casts each item to NamedResource, so any item of another type throws
            // InvalidCastException.
            foreach (NamedResource item in this.Targets.GetList())
            {
                IDisplayable target = item;
                if (target != null)
                    list.Add(target);
            }
            return list;
        }

        #endregion

        #region IProvideDefaultContainer Members

        [XmlIgnoreAttribute()]
        public IResourceContainer DefaultContainer
        {
            get
            {
                return this.Targets;
            }
        }

        #endregion
    }
}
