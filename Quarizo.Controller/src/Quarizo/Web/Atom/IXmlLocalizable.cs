/*
 * Declares two settable strings, XmlBase and XmlLang.
 */
namespace Quarizo.Web.Atom
{
    public interface IXmlLocalizable
    {
        string XmlBase { get; set; }

        string XmlLang { get; set; }
    }
}
