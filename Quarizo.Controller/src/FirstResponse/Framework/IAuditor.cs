namespace FirstResponse.Framework
{
    using System;
    using System.Collections.Specialized;
    using System.IO;

    /// <summary>
    /// An auditor that produces audit output for a set of parameters.
    /// </summary>
    public interface IAuditor : IProgressSource
    {
        event EventHandler AuditIssue;

        AuditorInfo AuditorInfo { get; }

        /// <summary>
        /// Returns response text for a named resource using the given parameters.
        /// </summary>
        string GetResponse( string resource, NameValueCollection parameters );

        string ContentType { get; }

        /// <summary>
        /// Writes the audit output to the supplied stream.
        /// </summary>
        void Audit( Stream output, NameValueCollection parameters );
    }
}
