namespace Quarizo
{
    /// <summary>
    /// An interface to indicate management functions are present.
    /// </summary>
    public interface IUserManaged
    {
        /// <summary>
        /// Each operation has a matching Can property that should be checked before the call.
        /// </summary>
        bool CanRename { get; }
        void Rename( string dn );

        bool CanDeleteFromLibrary { get; }
        void DeleteFromLibrary();

        bool CanDeleteFromFolder { get; }
        void DeleteFromFolder();

        bool CanMoveToFolder { get; }
        void MoveToFolder( IFolder folder );
    }

}
