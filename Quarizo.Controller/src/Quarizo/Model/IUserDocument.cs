/*
 * Declares four holder interfaces, each exposing one settable property (search hit, target, host
 * or result), plus a copying contract and the user-document contracts. IUserDocument combines the
 * display, update and commit interfaces, in both sync and async forms, with a read-only data
 * format, a settable Document, two events and a byte accessor. The generic form adds a typed
 * cached object.
 */
using System;

namespace Quarizo.Model
{
    public interface ISearchHitUser
    {
        SearchHitInfo SearchHit { get; set; }
    }

    public interface ITargetUser
    {
        Resource Target { get; set; }
    }

    public interface IHostUser
    {
        Host Host { get; set; }
    }

    public interface IResultUser
    {
        Resource Result { get; set; }
    }

    public interface ICopyable
    {
        Resource CreateCopy();

        Resource CreateCopy(bool includeAddress);

        /// <summary>
        /// The read-only flag sits beside CreateShallowCopy so that callers can test whether a
        /// shallow copy is supported before requesting one.
        /// </summary>
        bool CanCreateShallowCopy { get; }

        Resource CreateShallowCopy();
    }

    public interface IUserDocument : IDisplayable, IUpdatable, IUpdatableAsync, ICommitable, ICommitableAsync
    {
        DataFormat Format { get; }

        Document Document { get; set; }

        event EventHandler DocumentChanged;

        event EventHandler CreatingDocument;

        byte[] GetBytes();

        /// <summary>
        /// If IUserDocument is caching an object, this function returns it. Otherwise, returns null;
        /// </summary>
        object GetCachedObject();
    }

    /// <summary>
    /// Relisting the base interfaces already inherited through IUserDocument adds no members; only
    /// CachedObject is new.
    /// </summary>
    public interface IUserDocument<T> : IUserDocument, IDisplayable, IUpdatable, IUpdatableAsync, ICommitable, ICommitableAsync
    {
        T CachedObject { get; set; }
    }
}
