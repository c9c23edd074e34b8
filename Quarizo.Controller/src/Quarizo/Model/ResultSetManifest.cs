/*
 * An empty type whose only member is a public parameterless constructor.
 */
namespace Quarizo.Model
{
    public class ResultSetManifest
    {
        public ResultSetManifest()
        {
        }
    }
}
