#region Using
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Quarizo.Core;
#endregion

namespace Quarizo {
    /// <summary>
    /// Utility methods required to build and configure XmlReader for typical use cases.
    /// </summary>
    public static class XmlReaderUtils {

        /// <summary>
        /// Ensures that SSL networking works.
        /// 
        /// See http://msdn.microsoft.com/en-us/library/system.net.securityprotocoltype(v=VS.100).aspx
        /// </summary>
        public static void ConfigureWeakSslWarnings() {

            // Force failure if server does not support TLS; TLS 1.2 is used where the server offers it
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Override default certificate checking
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, sslPolicyErrors) => {
                    if (sslPolicyErrors != SslPolicyErrors.None) {
                        log.WarnFormat("SSL Certificate Warnings: {0}", sslPolicyErrors);
                    }

                    return sslPolicyErrors == SslPolicyErrors.None;
                };
        }

        /// <summary>
        /// Provides a properly configured XmlReader.
        /// </summary>
        /// <param name="inputUri">Any URL Stream acceptable to XmlReader</param>
        /// <param name="xrs">Settings for the reader</param>
        /// <param name="credentials">Network credentials passed to inputUri's host, interactiveAuthn oe if none is null</param>
        /// <returns></returns>
        /// 
        public static XmlReader CreateXmlReader(string inputUri, XmlReaderSettings xrs, ICredentials credentials) {
            

            xrs = xrs ?? new XmlReaderSettings();

            Uri uri;
            try {
                // test if the URI is valid, use it.
                if (!Uri.TryCreate(inputUri, UriKind.Absolute, out uri)) {
                    // test if the this is a file path
                    log.WarnFormat("Assuming URI \"{0}\" is a local file (Uri format cannot be detected from a relative path).", inputUri);

                    uri = new Uri(Path.GetFullPath(inputUri));
                }

                if (uri.IsFile) {
                    log.InfoFormat("Opening file \"{0}\"", uri.LocalPath);
                    var st = Compression.OpenRead(inputUri);
                    xrs.CloseInput = true;
                    var xmlReader = XmlReader.Create(st, xrs);
                    return xmlReader;
                }

                if (uri.Scheme == "https") {
                    log.InfoFormat("Configuring SSL");
                    ConfigureWeakSslWarnings();
                }
                
            } catch (Exception ex) {
                log.Debug(inputUri, ex);
            }

            // assuming URI is good and non-null -at this point we expect to have a .Net resolvable URL.
            if (credentials != null) {
                var xmlUrlResolver = new XmlUrlResolver();
                xmlUrlResolver.Credentials = credentials;
                xrs.XmlResolver = xmlUrlResolver;

                return XmlReader.Create(inputUri, xrs);
            } else {
                return XmlReader.Create(inputUri, xrs);
            }
        }

        public static ICredentials GetCredentials() {
            return GetCredentials(null, null, true /* =interactive */);
        }
        
        public static ICredentials GetCredentials(string user, string pass, bool interactiveAuthn) {
            ICredentials credentials = null;
            
            if (interactiveAuthn) {
                var cred
                    = new InteractiveNetworkCredentials();

                cred.CredentialRequired += new EventHandler<CredentialRequiredEventArgs>(
                    (sender, e) => {
                        if (e.AuthType != "basic") {
                            // no support for NTLM, Negotiate, etc.
                            e.Cancel = true;
                            return;
                        }

                        e.SaveCredential = true;

                        if ((user != null) && (pass != null)) {
                            log.InfoFormat(
                                "Authenticating  as \"{0}\" with supplied password.",
                                user);

                            e.Credential = new NetworkCredential(user, pass);
                        } else {
                            e.Credential = ConsoleUtils.ReadCredentialsInsecure(
                                null, "username:", "password for \"{0}\":", user);
                        }
                    });
                credentials = cred;
            } else {
                credentials = new NetworkCredential(user, pass);
            }
            return credentials;
        }

        public static XmlReader CreateXmlReader(
            string inputUri, string user, string pass, bool interactiveAuthn,  XmlReaderSettings xrs) {

            var credentials = GetCredentials(user, pass, interactiveAuthn);
            return CreateXmlReader(inputUri, xrs, credentials);
        }

        public static XmlReader CreateXmlReader(
            string inputUri, string user, string pass, bool interactive) {
                return CreateXmlReader(inputUri, user, pass, interactive, new XmlReaderSettings());
        }

        private static log4net.ILog log = log4net.LogManager.GetLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
