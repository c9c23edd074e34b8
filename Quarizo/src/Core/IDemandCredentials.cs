using System;

namespace Quarizo.Core
{
    /// <summary>
    /// Provides the event to trigger demanding credentials
    /// if they are not to be stored to the configuration.
    /// </summary>
    public interface IDemandCredentials
    {
        /// <summary>
        /// Occurs when the provider needs a username and password.
        /// </summary>
        event EventHandler<CredentialRequiredEventArgs> CredentialRequired;
    }
}
