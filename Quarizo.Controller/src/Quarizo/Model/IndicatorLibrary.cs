/*
 * Creates an indicator from the library's AllResources collection, names it and marks it New; the
 * cast throws if another type comes back.
 */
using System.Xml.Serialization;
using System.IO;
using Quarizo.Web.Atom;
using Quarizo.Model;
using System.Windows;

namespace Quarizo.Model
{
    public class IndicatorLibrary : Library<IndicatorContainer>
    {
        public Indicator Create(string name)
        {
            Indicator i = (Indicator)AllResources.Create();
            i.Name = name;
            i.CollaborationState = CollaborationState.New;
            return i;
        }
    }
}
