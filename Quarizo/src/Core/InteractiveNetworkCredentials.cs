using System;
using System.ComponentModel;
using System.Net;
using System.Xml.Serialization;



namespace Quarizo.Core {
    /// <summary>
    /// Credential Required Event Args
    /// </summary>
    public class CredentialRequiredEventArgs : CancelEventArgs {

        #region Constants

        /// <summary>
        /// usual value of <see cref="AuthType"/> for Basic Auth
        /// </summary>
        public const string BasicAuthType = "basic";
        /// <summary>
        /// usual value of <see cref="AuthType"/> for Digest Auth
        /// </summary>
        public const string DigestAuthType = "digest";

        #endregion

        #region Constructors

        /// <summary>
        /// Initialize the args
        /// </summary>
        public CredentialRequiredEventArgs() {
            // Hooking our own UriChanged here makes assigning Uri also fill Host and Port from it,
            // unless they were already set.
            UriChanged += new EventHandler(CredentialRequiredEventArgs_UriChanged);
        }

        private void CredentialRequiredEventArgs_UriChanged(object sender, EventArgs e) {
            // Host is only taken from the Uri while it is still unset, so a Host assigned before
            // Uri survives.
            if (Host == null) {
                Host = Uri.Host;
            }
            // -1 is the "unset" marker for Port (see its initial value), so an explicit port
            // assigned earlier is kept.
            if (Port == -1) {
                Port = Uri.Port;
            }
        }
        #endregion

        #region Uri Property

        /// <summary>
        /// Assign this only through the Uri property; writing the field directly skips OnUriChanged
        /// and leaves Host and Port unfilled.
        /// </summary>
        private Uri uri;

        /// <summary>the Uri that is requiring authorization</summary>
        public Uri Uri { get { return uri; } set { uri = value; OnUriChanged(); } }

        ///<summary>Event Raised on the change of the URI property</summary>
        public event EventHandler UriChanged;
        /// <summary>Called on the change of the URI property</summary>
        protected virtual void OnUriChanged() {
            // Raised even when the new value is null, so handlers must cope with a null Uri.
            if (UriChanged != null) {
                UriChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        private string host;

        /// <see cref="System.Net.ICredentialsByHost.GetCredential"/>
        public string Host { get { return host; } set { host = value; } }

        /// <summary>
        /// -1 means no port is known yet; the UriChanged handler relies on this value to decide
        /// whether to copy Uri.Port.
        /// </summary>
        private int port = -1;
        /// <see cref="System.Net.ICredentialsByHost.GetCredential"/>
        public int Port { get { return port; } set { port = value; } }
        
        /// <summary>
        /// Holds whatever scheme string the caller passed, such as "basic" or "digest"; no case or
        /// value check is made.
        /// </summary>
        private string authType;

        /// <summary>the authorization type required</summary>
        ///<seealso cref="BasicAuthType"/>
        ///<seealso cref="DigestAuthType"/>
        public string AuthType { get { return authType; } set { authType = value; } }

        /// <summary>
        /// The credentials should be saved for this session
        /// </summary>
        public bool SaveCredential { get { return saveCredential; } set { saveCredential = value; } }

        /// <summary>
        /// False by default, so a prompted credential is used for one request only unless the
        /// handler opts in.
        /// </summary>
        private bool saveCredential;

        /// <summary>
        /// Null after the event means no credential was supplied; the callers then return null
        /// rather than caching anything.
        /// </summary>
        private NetworkCredential credential;
        /// <summary>
        /// The Credential supplied by the user/event receiver
        /// </summary>
        public NetworkCredential Credential { get { return credential; } set { credential = value; } }
    }

    /// <summary>
    /// This a Interactive Network Credential Manager that can prompt and cache
    /// credentials interactively.
    /// </summary>
    public class InteractiveNetworkCredentials : CredentialCache, ICredentials, ICredentialsByHost, IDemandCredentials {

        /// <summary>
        /// This is an instance of a Network Credential that causes an HttpWebRequest that uses it 
        /// to cancel and return an error.
        /// The way to watch for this is to check the WebResponse from the request that returned. This error
        /// will raise an exception of type <see cref="System.Net.WebException"/> and you can catch
        /// it, check it's Response property, it will have: Response.Headers[ "WWW-Authenticate" ] == UserCancelledCredentials.GUID.ToString("N");
        /// </summary>
        public static readonly UserCancelledCredentials UserCancelled = new UserCancelledCredentials();

        /// <summary>a class to indicate user cancelation</summary>
        public class UserCancelledCredentials : NetworkCredential
        {
            /// <summary>hash code</summary>
            public override int GetHashCode() {
                // Equals treats every instance as equal, but this uses the base hash, so two
                // instances can be equal yet hash differently.
                return base.GetHashCode();
            }
            /// <summary>check for equals</summary>
            public override bool Equals(object obj) {
                // Equality is by type alone: any two UserCancelledCredentials compare equal,
                // whatever their user name or password.
                UserCancelledCredentials other = obj as UserCancelledCredentials;
                if (other == null)
                    return false;
                return true;
            }
            
        }

        #region ICredentials Members

        /// <summary>
        /// Cached credentials take priority; the CredentialRequired event only runs when the base
        /// cache has no match.
        /// </summary>
        NetworkCredential System.Net.ICredentials.GetCredential(Uri uriPrefix, string authType) {
			NetworkCredential credential = GetCredential( uriPrefix, authType );
			if( credential == null ) {
				CredentialRequiredEventArgs crea = new CredentialRequiredEventArgs();
				crea.AuthType = authType;
				// Set Uri after AuthType; assigning Uri raises UriChanged, which fills Host and
				// Port from it.
				crea.Uri = uriPrefix;

				OnCredentialRequired( crea );

				if( crea.Cancel ) {
					// The Uri path returns the UserCancelled sentinel on cancel instead of null,
					// so the request can report cancellation as a distinct error.
					return UserCancelled;
				}

				// A handler that neither cancels nor supplies a credential gets null, the same as
				// having no credential at all.
				if( crea.Credential == null ) {
					return null;
				}
                credential = crea.Credential;

				if( crea.SaveCredential ) {
					Uri saveUriPrefix = new Uri( uriPrefix.GetLeftPart( UriPartial.Authority ) );
					// Add throws if the same prefix and auth type are already cached, so this path
					// relies on the lookup above having missed.
					Add( saveUriPrefix, authType, credential );
				}
            }
			return credential;
        }


        #endregion

        #region ICredentialsByHost Members

        /// <summary>
        /// Unlike the Uri path, cancellation here returns plain null; no UserCancelled sentinel is
        /// used for host lookups.
        /// </summary>
        NetworkCredential System.Net.ICredentialsByHost.GetCredential(string host, int port, string authenticationType) {
			NetworkCredential credential = GetCredential( host, port, authenticationType );
			if( credential == null ) {
				// Uri stays null here, so UriChanged never runs and Host and Port come only from
				// the arguments.
				CredentialRequiredEventArgs crea = new CredentialRequiredEventArgs();
				crea.AuthType = authenticationType;
				crea.Host = host;
				crea.Port = port;

				OnCredentialRequired( crea );

				if( crea.Cancel ) {
					return null;
				}
				if( crea.Credential == null ) {
					return null;
				}

				if( crea.SaveCredential ) {
					// Cached under the exact host, port and type; a later request on another port
					// will prompt again.
					Add( host, port, authenticationType, crea.Credential );
				}
                credential = crea.Credential;
            }
			return credential;
        }

        #endregion

        #region CredentialRequested

        /// <summary>
        /// Event raised when the cache does not contain a matching credential for the request
        /// provides a way to interactively prompt and return a Network Credential.
        /// </summary>
        public event EventHandler<CredentialRequiredEventArgs> CredentialRequired;

        /// <summary>
        /// Event invoker for the CredentialRequested event
        /// </summary>
        /// <param name="crea"></param>
        protected virtual void OnCredentialRequired( CredentialRequiredEventArgs crea ) {
            // With no subscriber, nothing is prompted and both lookups return null on a cache
            // miss.
            if (CredentialRequired != null) {
                CredentialRequired(this, crea);
            }
        }
        #endregion

    }
}
