namespace Quarizo.Model
{
    public class SearchFolderLibrary : Library<SearchFolderContainer>
    {
        /// <summary>
        /// The name is taken from dn, or from the query text when dn is null. The folder is created
        /// in the New state and is not sent to the server.
        /// </summary>
        public SearchFolder Create(string dn, string query)
        {
            var searchFolder = (SearchFolder)this.AllResources.Create();
            if (dn == null)
                searchFolder.Name = query;
            else
                searchFolder.Name = dn;
            searchFolder.Query = query;
            searchFolder.SetCollaborationState(CollaborationState.New);
            return searchFolder;
        }

        public SearchFolder Add(string dn, string query)
        {
            var searchFolder = this.Create(dn,query);

            // Add() is analagous to "Get me a searchFolder and make sure it 
            // is on the server"
            searchFolder.Commit();

            return searchFolder;
        }
    }
}
