namespace Quarizo
{
    /// <summary>
    /// A workspace folder.
    /// </summary>
    public interface IFolder : IUpdatable, 
                               IExplorable, 
                               IContentable,
                               IResourceContainerSource,
                               ILivesInHierarchy
    {
        /// <summary>
        /// Returns the parent folder for this folder, or null if this is the workspace folder.
        /// </summary>
        IFolder ParentFolder { get; }

        /// <summary>
        /// Returns the subfolders in the folder.
        /// </summary>
        IResourceContainer Folders { get; }

        /// <summary>
        /// Returns the resources in the folder.
        /// </summary>
        IResourceContainer Resources { get; }

        /// <summary>
        /// Creates a subfolder of this folder.
        /// </summary>
        IFolder CreateSubFolder( string dn );


        /// <summary>
        /// Adds a subfolder of this folder.
        /// </summary>
        IFolder AddSubFolder(string dn);
    }
}
