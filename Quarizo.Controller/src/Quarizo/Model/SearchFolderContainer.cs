/*
 * Virtualized container holding SearchFolder resources, using the base behavior unchanged.
 */
namespace Quarizo.Model
{
    public class SearchFolderContainer : VirtualizedResourceContainer<SearchFolder>
    {
        public SearchFolderContainer()
        {
        }        
    }
}
