/*
 * Virtualized resource container specialised to hold ResultSet items, adding nothing else.
 */
namespace Quarizo.Model
{
    public class ResultSetContainer : VirtualizedResourceContainer<ResultSet>
    {
    }
}
