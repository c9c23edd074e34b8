using System;

namespace Quarizo
{
    /// <summary>
    /// An interface to indicate a compbination of asynchronous interfaces.
    /// </summary>
    public interface IUnitOfCollab : IUpdatableAsync, 
                                    ICommitableAsync, 
                                    IDeletableAsync, 
                                    ILocallyModifiable, 
                                    ICheckableAsync

    {
        /// <summary>
        /// The current collaboration state.
        /// </summary>
        CollaborationState CollaborationState { get; }

        /// <summary>
        /// An event that indicates the collaboration state is about
        /// to change.
        /// </summary>
        event EventHandler CollaborationStateChanging;

        /// <summary>
        /// An event that indicates the collaboration state has
        /// changed.
        /// </summary>
        event EventHandler CollaborationStateChanged;

        /// <summary>
        /// Sets the state directly, outside the update, commit and delete operations.
        /// </summary>
        void SetCollaborationState( CollaborationState state );

        /// <summary>
        /// Determines whether the unit can be updated.
        /// </summary>
        bool CanUpdate { get; }

        /// <summary>
        /// Determines whether the unit can be committed.
        /// </summary>
        bool CanCommit { get; }

        /// <summary>
        /// Determines whether the unit can be deleted.
        /// </summary>
        bool CanDelete { get; }

        /// <summary>
        /// Determines whether the unit can be modified.
        /// </summary>
        bool CanModify { get; }

        /// <summary>
        /// Determines whether the unit can be checked.
        /// </summary>
        bool CanCheck { get; }
  
  /// <summary>
  /// Indicates whether the provider should commit data to the store.  A value of false
  /// means that the store must already be up-to-date with respect to the content of this
  /// object.
  /// </summary>
        bool ShouldCommit { get; }

    }
}
