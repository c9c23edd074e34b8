/*
 * Holds a resource's attributes as a virtualized container with an optional predicate filter, and
 * creates label attributes. The shared and local views are clones of this container whose filters
 * split attributes on IsShared. Parameterless Create is redirected to produce an unnamed label.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

using Quarizo.Model;

namespace Quarizo
{
    [Serializable]
    [XmlRoot( "attributes" )]
    [TypeDescriptionProvider( "Quarizo.ResourceAttributesTypeDescriptorProvider,Quarizo.Foundation.UI" )]
    public class ResourceAttributeContainer : VirtualizedResourceContainer<ResourceAttribute>
    {
        #region Public Members

        public ResourceAttributeContainer()
        {
        }

        [XmlIgnore]
        public Predicate<ResourceAttribute> Filter
        {
            get { return filter; }
            set { filter = value;  }
        }

        public ResourceAttributeContainer GetSharedAttributes()
        {
            // Requires Clone to return this container type; otherwise the cast throws.
            ResourceAttributeContainer attrs = (ResourceAttributeContainer) Clone();

            // Evaluating this filter calls Update on each attribute before reading IsShared;
            // GetLocalAttributes uses the negation.
            attrs.Filter = ( ResourceAttribute ra ) =>
                {
                    ra.Update();
                    return ra.IsShared;
                };

            return attrs;
        }

        public ResourceAttributeContainer GetLocalAttributes()
        {
            ResourceAttributeContainer attrs = (ResourceAttributeContainer) Clone();

            attrs.Filter = ( ResourceAttribute ra ) =>
                {
                    ra.Update();
                    return !ra.IsShared;
                };

            return attrs;
        }

        /// <summary>
        /// Creates a label.
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public LabelAttribute CreateLabel(string dn)
        {
            // The label is only created and named here; AddLabel is what commits it.
            LabelAttribute la = (LabelAttribute)Create( typeof( LabelAttribute ) );

            la.Name = dn;

            return la;
        }

        /// <summary>
        /// Creates a label.
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        public LabelAttribute AddLabel(string dn)
        {
            LabelAttribute la =  CreateLabel(dn);
            
            la.Commit();
            return la;
        }
        #endregion

        #region internal implementation
        /// <summary>
        /// Parameterless creation always yields a LabelAttribute with an empty name.
        /// </summary>
        public override Resource Create()
        {
            return CreateLabel( string.Empty );
        }
        /// <summary>
        /// Null until a filter is assigned.
        /// </summary>
        Predicate<ResourceAttribute> filter;

        #endregion
    }
}
