using System.ComponentModel;
using Quarizo.Model;
using Quarizo.Web;

namespace Quarizo
{
    /// <summary>
    /// This describes a search folder.  For lack of a better description,
    /// search folders are folders that present a context-insensitive view 
    /// of visible resources in the workspace.  In this sense, these are MIR's
    /// analog to Windows' query folders.
    /// </summary>
    public interface ISearchFolder : IExplorable, IContentable, IListSource
    {
        /// <summary>
        /// The query that defines the folder's contents.
        /// </summary>
        string Query { get; }
    }
}
