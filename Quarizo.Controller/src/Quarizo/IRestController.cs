using System;
using System.Collections;
using System.Net;
using System.Xml.Serialization;

using Quarizo.Model;

namespace Quarizo
{
    /// <summary>
    /// Implements a stateless controller to actively handle the HAS/GET/PUT/POST resource APIs.
    /// </summary>
    public interface IRestController
    {
        /// <summary>
        /// Credentials sent with server requests.
        /// </summary>
        ICredentials Credentials { get; set; }

        /// <summary>
        /// Gets the controller info.
        /// </summary>
        /// <returns></returns>
        ControllerInfo GetControllerInfo();

        /// <summary>
        /// Validates that the object is modifled on the server.
        /// </summary>
        /// <param name="cachedObj"></param>
        /// <returns></returns>
        bool ValidateFreshness( IRemoteCachable cachedObj );
        /// <summary>
        /// useETag chooses whether the ETag takes part in the freshness check.
        /// </summary>
        bool ValidateFreshness( IRemoteCachable cachedObj, bool useETag );

        /// <summary>
        /// Invalidates a given cached item.
        /// </summary>
        /// <param name="cachedObj"></param>
        void Invalidate( IRemoteCachable cachedObj );

        /// <summary>
        /// Invalidates a given cached item.
        /// </summary>
        /// <param name="cachedObj"></param>
        void Invalidate( IRemoteCachable cachedObj, bool removeCompletely );

        /// <summary>
        /// Returns the user's name.
        /// </summary>
        /// <returns></returns>
        string GetCurrentUser();

        /// <summary>
        /// Attempts to determine whether a given name is a user's name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        /// <remarks>
        /// Controllers can resolve this any way they see fit.
        /// Null references must always return true.
        /// Empty strings and Guid.Empty strings represent
        /// anonymous users and thus must always return false.
        /// </remarks>
        bool IsCurrentUser( string name );

        /// <summary>
        /// Returns the time as measured by the controller.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This is useful as compared to spot checking the time on the
        /// server because server times can have modest latency.
        /// </remarks>
        TimeSample GetControllerTime();

        /// <summary>
        /// The request time skew.
        /// </summary>
        /// <returns></returns>
        TimeSpan GetControllerTimeOffset();

        /// <summary>
        /// Hooks up a handler that will process certificate errors.
        /// </summary>
        /// <param name="handler"></param>
        void SetCertificateValidationProblemHandler( EventHandler handler );


        /// <summary>
        /// Gets the base URI to the host FR.JS.
        /// </summary>
        Uri BaseUri { get; }

        /// <summary>
        /// Creates an object given a href and associated data object.
        /// </summary>
        /// <param name="href"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        object Create( string href, object obj );

        /// <summary>
        /// Uploads binary data into an item.
        /// </summary>
        /// <param name="href"></param>
        /// <param name="data"></param>
        /// <param name="contentType"></param>
        WebHeaderCollection UploadData( string href, byte[] data, string contentType );

        /// <summary>
        /// progressCallback receives progress notifications while the data is uploaded.
        /// </summary>
        WebHeaderCollection UploadData( string href, byte[] data, string contentType, EventHandler progressCallback );

        /// <summary>
        /// Deletes for a given resource.  This does not
        /// throw if the resource does not exist.
        /// </summary>
        /// <param name="href"></param>
        /// <remarks>
        /// When the underlying call requires a JSON response we
        /// typically will not throw it resource does not exist.
        /// The JS API does not seem to be handling the idea
        /// that some method should throw on non-exist.
        /// </remarks>
        void Delete( string href );

        /// <summary>
        /// throwOnError chooses whether a failed delete throws.
        /// </summary>
        void Delete( string href, bool throwOnError );

        /// <summary>
        /// Gets a given resource.
        /// </summary>
        /// <param name="href"></param>
        /// <param name="ignoreCache"></param>
        /// <returns></returns>
        object Get( string href, bool ignoreCache );
        /// <summary>
        /// Same as Get(href, ignoreCache) without ignoring the cache.
        /// </summary>
        object Get( string href );
        /// <summary>
        /// expectedType tells the controller what type the response should be read as.
        /// </summary>
        object Get( string href, Type expectedType );
        object Get( string href, bool ignoreCache, Type expectedType );

        /// <summary>
        /// Posts a resource to a given location.
        /// </summary>
        /// <param name="href"></param>
        /// <param name="obj"></param>
        /// <returns>The 'location' header will contain the redirect href upon success.  Newly created resources will return redirections.</returns>
        object Post( string href, object obj );

        /// <summary>
        /// Reads items from a given href.
        /// </summary>
        /// <param name="href"></param>
        /// <param name="expectedItemType"></param>
        /// <returns></returns>
        IEnumerable Read( string href, Type expectedItemType );
        /// <summary>
        /// Same as Read(href, expectedItemType), additionally taking a header collection.
        /// </summary>
        IEnumerable Read( string href, Type expectedItemType, WebHeaderCollection headers );

        /// <summary>
        /// Reads http headers for a given item.
        /// </summary>
        /// <param name="href"></param>
        /// <param name="headersToSend"></param>
        /// <returns></returns>
        /// <exception cref="System.Net.WebException">Thrown on various conditions.
        /// Read the exceptions thrown by System.Net.HttpWebRequest.GetResponse() or 
        /// System.Net.HttpWebRequest.GetRequestStream() methods.
        /// You can use the BinaryErrorHandler on the HttpVerb
        /// component to get at the actual data returned by the
        /// server, if any.</exception>
        WebHeaderCollection Head( string href, WebHeaderCollection headersToSend );

        /// <summary>
        /// Returns the content length of the underlying assets (i.e., if the source is a collection
        /// the sum of all of the asset lengths are computed).
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        long GetContentLength( string href );

        /// <summary>
        /// Reads an object from a given href.
        /// </summary>
        /// <param name="href"></param>
        /// <returns></returns>
        object Read( string href );

        /// <summary>
        /// Indicates that a resource with a given href must be notified that of some event at this client.
        /// </summary>
        /// <param name="sender">The instance at the client that was affected.  May be null.</param>
        /// <param name="href">The href of the resource being changed.</param>
        /// <param name="notification">An indication of how the resource changed.</param>
        void Notify( object sender, string href, Notification notification );

        /// <summary>
        /// Indicates that a resource with a given href must be notified that of some event at this client.
        /// </summary>
        /// <param name="href">The href of the resource being changed.</param>
        /// <param name="notification">An indication of how the resource changed.</param>
        /// <param name="user">An indication of the user who likely performed the change.</param>
        void Notify( object sender, string href, Notification notification, string user );

        /// <summary>
        /// Notifies that a resource has changed given an args collaboration event.
        /// </summary>
        /// <param name="rea"></param>
        /// <remarks>
        /// The collaboration event object remaps the 'sender' to the resource
        /// owning the controller.
        /// </remarks>
        void Notify( object sender, CollaborationEventArgs rea );

        /// <summary>
        /// Consumers can elect to hook this event to receive notification
        /// that something has changed on the server.
        /// </summary>
        event EventHandler<CollaborationEventArgs> ResourceChanged;

        /// <summary>
        /// Gets a serializer for a given object.
        /// </summary>
        XmlSerializer GetSerializer( object obj );

        /// <summary>
        /// Gets or sets an alternative controller to bind acquired child
        /// objects with.  This is done to preserve the behaviors
        /// of object containment for purposes of reuse.
        /// </summary>
        IRestController ControllerToBind { get; set; }
    }

}
