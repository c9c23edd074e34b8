/*
 * Checks whether indicators, read from local .ioc files or supplied directly, already exist on a
 * MIR controller, and reports each id that does. InnerExecute first probes the controller version
 * through a shared WebClient, which decides between a search query and a full indicator listing.
 * It then gathers ids from LocalIndicators or from parsed files and passes them to
 * GetMatchingIndicators. That method runs a DownloadFeedEntriesCommand whose per-entry callback
 * fetches and parses each entry, fills a dictionary keyed by entry URI and raises ProgressChanged.
 * The result is kept in RemoteCollidingIocs and grouped by id for output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Net;
using Quarizo.Model;
using static Quarizo.CommandLine;
using System.ComponentModel;

namespace Quarizo.Commands
{
    [Command("compare")]
    public class CompareIndicatorsToControllerCommand : CommandLineCommandBase
    {
        /// <summary>
        /// Raised once per downloaded feed entry, with a percentage built from the entry index and
        /// total, and the feed entry args as user state.
        /// </summary>
        public event ProgressChangedEventHandler ProgressChanged;

        protected virtual void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null) ProgressChanged(this, e);
        }
        #region Command Parameters
        [Parameter("controller", IsRequired = true, Usage = "The URI of a MIR controller (such as https://controller.example)")]
        public string MirControllerUri { get; set; }

        [Parameter("user", Usage = "The user credential for the controller")]
        public string User { get; set; }

        [Parameter("pass", Usage = "The password for the controller")]
        public string Pass { get; set; }

        [Parameter("iocidsearchformat", AdvancedUsage = "Specifies the format for a search term which will find an IOC by id", DefaultValue = "ioc:{0}")]
        public string IocIdSearchFormat { get; set; }

        [Parameter("searchuri", AdvancedUsage = "Specifies the controller base search location", DefaultValue = "/workspaces/1/search/?q=")]
        public string SearchBaseUri { get; set; }

        [FileParameter("ioc", Usage = "An .ioc file to import", MustExist=true)]
        public string IocPath { get; set; }

        /// <summary>
        /// InnerExecute fills this from IocDir or IocPath, replacing any earlier value whenever
        /// local files are read.
        /// </summary>
        public List<string> IocPaths { get; set; }

        [Parameter("iocdir", Usage = "A directory containing .ioc files to import")]
        public string IocDir { get; set; }

        [Parameter("maxonethreeversion", AdvancedUsage = "The minimum MIR 1.3 controller version that supports import of the specified IOC files. Specify -noversioncheck to try regardless.", DefaultValue = "1.5.6.0")]
        public string MaxOneThreeVersion { get; set; }

        [Parameter("iocpattern", AdvancedUsage = "Pattern for ioc files", DefaultValue = "*.ioc")]
        public string IocPattern { get; set; }

        [Parameter("recurse", AdvancedUsage = "Recurse subdirectories when scanning for .ioc files")]
        public bool RecurseSubDirectories { get; set; }

        #endregion

        public List<string> UidsToCheck { get; set; }
        /// <summary>
        /// If left null, InnerExecute builds it from User and Pass before any network call. It is
        /// also handed to the feed download and to the resolver that fetches each entry.
        /// </summary>
        public ICredentials Credentials { get; set; }
        /// <summary>
        /// Keyed by the path of the .ioc file each indicator was read from. When it is supplied
        /// non-empty, file scanning is skipped and ids come from these values.
        /// </summary>
        public Dictionary<string, IndicatorOfCompromise> LocalIndicators { get; set; }
        /// <summary>
        /// Holds the same dictionary GetMatchingIndicators returns: every entry the feed yielded,
        /// keyed by entry URI, not only those whose id matched.
        /// </summary>
        public Dictionary<Uri, IOCEntry> RemoteCollidingIocs { get; set; }
        /// <summary>
        /// Set by InnerExecute from the version check; true switches GetMatchingIndicators from a
        /// search query to the full indicator listing.
        /// </summary>
        public bool IsOneThree { get; set; }

        /// <summary>
        /// When set before execution, these ids are used as they are and no local indicators or
        /// files are read.
        /// </summary>
        public IEnumerable<string> IdsToCheck { get; set; }

        /// <summary>
        /// Applies IocIdSearchFormat to each id, lowercases each whole term and joins the terms
        /// with " OR ". With the default format, ids "Abc" and "def" give "ioc:abc OR ioc:def"; no
        /// ids give an empty string.
        /// </summary>
        protected virtual string ComposeMultipleIdSearchString(params string[] ids)
        {
            var idl = new List<string>(ids);
            var qs = idl.ConvertAll(s => string.Format(IocIdSearchFormat, s).ToLower());
            return string.Join(" OR ", qs.ToArray()).Trim();
        }

        /// <summary>
        /// Builds the feed URI, downloads and parses every entry, and returns the parsed entries
        /// keyed by entry URI. An empty query string is rejected before any request is made.
        /// </summary>
        protected virtual Dictionary<Uri, IOCEntry> GetMatchingIndicators(IocReader iocReader, string[] ids)
        {
            var settings = new XmlReaderSettings { };
            var u = new Uri(MirControllerUri);
            // SearchBaseUri is resolved against the controller URI, so the default
            // "/workspaces/1/search/?q=" replaces any path on MirControllerUri. The query is then
            // appended as plain text.
            var su = new Uri(u, SearchBaseUri);

            var qs = ComposeMultipleIdSearchString(ids);
            if (string.IsNullOrEmpty(qs)) throw new ApplicationException("No IDs selected for search");

            Uri feedUri = new Uri(su.AbsoluteUri + qs);
            if (IsOneThree)
            {
                // Older controllers get the full indicator list instead of a search, and the query
                // is not used. This URI is built by string concatenation, with exactly one '/'
                // between MirControllerUri and the listing path.
                feedUri = new Uri(MirControllerUri.TrimEnd('/') + "/workspaces/1/indicators/all/");
            }

            var iocs = new Dictionary<Uri, IOCEntry>();
            var downloadFeedCmd = new DownloadFeedEntriesCommand
            {
                XmlReaderSettings = settings,
                Credentials = Credentials,
                Error = this.Error,
                Output = this.Output,
                FeedUri = feedUri.AbsoluteUri,
                User = this.User,
                Pass = this.Pass
            };
            // Each entry is loaded from its own URI with DTD processing prohibited and the same
            // credentials, parsed into an IOCEntry and stored by URI, so a repeated URI overwrites
            // the earlier entry. Args of any other type are ignored.
            downloadFeedCmd.FeedEntryAvailable += delegate(object s, EventArgs e) {
                var doc = new XmlDocument();
                var ene = e as DownloadFeedEntriesCommand.FeedEntryAvailbleEventArgs;
                if (ene != null)
                {
                    var entrySettings = new XmlReaderSettings
                    {
                        DtdProcessing = DtdProcessing.Prohibit,
                        XmlResolver = new XmlUrlResolver() { Credentials = this.Credentials }
                    };
                    using (var entryReader = XmlReader.Create(ene.ItemUri.AbsoluteUri, entrySettings))
                    {
                        doc.Load(entryReader);
                    }
                    var iocEntry = iocReader.ReadIocEntryFromIocResource(doc);
                    iocs[ene.ItemUri] = iocEntry;
                    this.OnProgressChanged(new ProgressChangedEventArgs(Describe.IntPercent(ene.ItemIndex, ene.ItemsTotal), ene));
                }
            };
            ExecuteSubCommand(downloadFeedCmd);
            // The sub-command records its failure instead of throwing, so the exception is
            // rethrown here to stop before collision reporting.
            if (downloadFeedCmd.Exception != null) throw downloadFeedCmd.Exception;

            return iocs;
        }

        /// <summary>
        /// Returns the status, response URI and response body for a WebException that carries a
        /// response. For any other exception, or when there is no response, it returns null and the
        /// caller prints only the message.
        /// </summary>
        private string FormatWebException(Exception ex)
        {
            if (ex is WebException)
            {
                var wex = ex as WebException;
                if (wex.Response != null)
                {
                    string body = null;
                    using (var sr = new StreamReader(wex.Response.GetResponseStream()))
                    {
                        body = sr.ReadToEnd();
                    }
                    return string.Format("[{0}] {1}\n\n{2}", wex.Status, wex.Response.ResponseUri, body);
                }
            }
            return null;
        }

        protected override void InnerExecute()
        {
            // Credentials set by a caller are kept; otherwise they are built from User and Pass.
            if (Credentials == null)
            {
                Credentials = XmlReaderUtils.GetCredentials(this.User, this.Pass, true);
            }
            
            using (var wc = new WebClient())
            {
                wc.Credentials = Credentials;

                try
                {
                    CheckVersion = new CheckControllerVersionCommand()
                    {
                        WebClient = wc,
                        MirControllerUri = this.MirControllerUri
                    };
                    ExecuteSubCommand(CheckVersion);
                    if (CheckVersion.ControllerVersion >= new Version(MaxOneThreeVersion))
                    {
                        IsOneThree = false;
                    }
                    else
                    {
                        IsOneThree = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while contacting the controller or parsing either version ends
                    // the command with Result -2 and no id checks. The exception is stored rather
                    // than thrown.
                    Exception = ex;
                    WriteError("Error contacting {0}:\n{1}", MirControllerUri, ex.Message);
                    var webError = FormatWebException(ex);
                    if (webError != null) WriteError(1, webError);
                    Result = -2;
                    return;
                }
            }

            var iocReader = new IocReader();

            if (IdsToCheck == null)
            {
                if (LocalIndicators == null || LocalIndicators.Count == 0)
                {
                    IocPaths = new List<string>();
                    // IocDir takes precedence: when it is set, IocPath is ignored even if it is
                    // also given.
                    if (!string.IsNullOrEmpty(IocDir))
                    {
                        var searchOptions = RecurseSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

                        IocPaths.AddRange(Directory.GetFiles(IocDir, IocPattern, searchOptions));
                    }
                    else if (!string.IsNullOrEmpty(IocPath))
                    {
                        IocPaths.Add(IocPath);
                    }

                    if (IocPaths.Count == 0)
                    {
                        throw new ApplicationException("Specify a directory or paths for IOC files");
                    }
                        
                    var tmpLocalIndicators = new Dictionary<string, IndicatorOfCompromise>();
                    foreach (var localPath in IocPaths)
                    {
                        var localXmlDoc = new XmlDocument();
                        // Clearing the resolver stops the load from fetching external resources
                        // that a local file refers to.
                        localXmlDoc.XmlResolver = null;
                        localXmlDoc.Load(localPath);
                        var localIoc = iocReader.ReadIndicatorFromIocResource(localXmlDoc);
                        // Because the key is the path, two files holding the same indicator id are
                        // both kept, and that id appears twice in IdsToCheck.
                        tmpLocalIndicators[localPath] = localIoc;
                    }
                    LocalIndicators = tmpLocalIndicators;
                }

                IdsToCheck = (new List<IndicatorOfCompromise>(LocalIndicators.Values).ConvertAll(ioc => ioc.Id));
            }

            // This also stops an empty IdsToCheck supplied by a caller.
            if (IdsToCheck == null || IdsToCheck.Count() == 0) throw new ApplicationException("No IDs selected to check");

            var iocs = GetMatchingIndicators(iocReader, IdsToCheck.ToArray());
            RemoteCollidingIocs = iocs;

            foreach (var id in IdsToCheck)
            {
                // Counts remote entries whose parsed Id equals this id exactly; ids with no match
                // print nothing.
                var remoteCollisions = iocs.Where(remotekv => remotekv.Value.Id == id).Distinct();
                var remoteCollisionCount = remoteCollisions.Count();
                if (remoteCollisionCount == 0)
                    continue;
                WriteLine(1, "{0} has {1} collisions", id, remoteCollisionCount);
                foreach (var remoteCollision in remoteCollisions)
                {
                    // Each colliding entry URI goes on its own line at verbosity 2.
                    WriteLine(2, "  {0}", remoteCollision.Key);
                }
            }
        }

        /// <summary>
        /// Holds the version sub-command after InnerExecute runs, so callers can read the
        /// controller version it found.
        /// </summary>
        public CheckControllerVersionCommand CheckVersion { get; set; }
    }
}
