/*
 * Declares a pair of string accessors, GetXml and SetXml, for reading and replacing an XML text
 * value.
 */
namespace Quarizo.Model
{
    public interface IXmlCache
    {
        string GetXml();

        void SetXml(string xml);
    }
}
