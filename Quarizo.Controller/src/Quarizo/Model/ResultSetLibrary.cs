/*
 * Library whose containers are ResultSetContainer instances; adds no members.
 */
namespace Quarizo.Model
{
    public class ResultSetLibrary : Library<ResultSetContainer>
    {
    }
}
