/*
 * Library of attribute containers that creates and commits label attributes and supplies a display
 * name.
 */
using System.Xml.Serialization;

namespace Quarizo.Model
{
    [XmlType("AttributeLibrary")]
    public class ResourceAttributeLibrary : Library<ResourceAttributeContainer>
    {
        public LabelAttribute CreateLabel(string name)
        {
            LabelAttribute la = (LabelAttribute) AllResources.Create(typeof (LabelAttribute));
            la.Name = name;
            return la;
        }

        public LabelAttribute AddLabel(string name)
        {
            LabelAttribute la = CreateLabel(name);
            // The label is committed before any notice is sent, and the controller is told of a
            // new child only when the commit left an AddressToCreate.
            la.Commit();

            if (la.AddressToCreate != null)
                Controller.Notify(this, 
                    new TypedCollaborationEventArgs(la.AddressToCreate, Notification.AddedChild, typeof(ResourceAttribute)));

            return la;
        }


        public override string DisplayName
        {
            get
            {
                // The query title is used only when the default container, the resource collection
                // and its query all exist; otherwise the fixed text is returned.
                if (DefaultContainer != null && AllResources != null &&
                    AllResources.Query != null)
                {
                    return AllResources.Query.Title;
                }

                // fall back to default
                return "Labels";
            }
        }
    }
}
