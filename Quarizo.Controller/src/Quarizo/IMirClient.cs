/*
 * Contract for client operations on a workspace: importing a local audit for a host, creating
 * audit jobs for one or several hosts from a script document, and acquiring files.
 */
using System.Collections;
using System.Collections.Generic;
using Quarizo.Model;

namespace Quarizo
{
    public interface IMirClient
    {
        Workspace Workspace { get; }

        AuditResult ImportAudit(Host ownerHost, string localPath);

        Job AuditHost(IEnumerable<Host> hosts, Document scriptDoc, bool autoStart);
        Job AuditHost(Host host, Document scriptDoc, bool autoStart);

        Job AuditHost(IEnumerable<Host> hosts, Document scriptDoc);
        Job AuditHost(Host host, Document scriptDoc);

        Job AcquireFiles(IList<IFileItem> files, Host host, bool raw);
    }
}
