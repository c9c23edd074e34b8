/*
 * Command-line commands that fetch a syndication feed and walk its entries, convert indicator XML
 * into .ioc files named by GUID, merge a directory of such files into one legacy database file,
 * and read a controller's version document. DownloadFeedCommand loads the feed and raises
 * FeedDownloadComplete. DownloadFeedEntriesCommand hooks that event only while its InnerExecute
 * runs, and calls OnFeedEntryAvailable once per entry. ConvertIOCCommand overrides that hook to
 * fetch each entry and save it. Its InnerExecute compiles the conversion XSLT into iocTransform
 * before choosing a source, and the save helpers share that transform, OutDir and the
 * ReplacedCount tally.
 */
namespace Quarizo.Commands
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using Quarizo;
    using static Quarizo.CommandLine;
    using System.Net;
    using System.ServiceModel.Syndication;
    using System.Xml.Serialization;
    using System.ServiceModel.Web;
    using Quarizo.Model;
    using System.Xml.XPath;
    using System.IO;

    /// <summary>
    /// Base download step: InnerExecute loads FeedUri into DownloadedFeed and then raises
    /// FeedDownloadComplete, which DownloadFeedEntriesCommand handles to process each entry.
    /// </summary>
    public class DownloadFeedCommand : CommandLineCommandBase
    {
        #region Command line parameters

        [Parameter("feeduri", Usage = "URI to a feed to download", Example = @"https://controller.example/workspaces/1/indicators/all/")]
        public string FeedUri { get; set; }

        [Parameter("user", Usage = "The user credential for the feed")]
        public string User { get; set; }

        [Parameter("pass", Usage = "The password for the feed")]
        public string Pass { get; set; }

        #endregion

        /// <summary>
        /// Reused when already set; otherwise DownloadFeed builds it from User and Pass on first
        /// use, so a value assigned before execution takes precedence over the command-line pair.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Passed unchanged to XmlReaderUtils.CreateXmlReader for the feed and, in
        /// ConvertIOCCommand, for every entry fetched afterwards.
        /// </summary>
        public XmlReaderSettings XmlReaderSettings { get; set; }

        /// <summary>
        /// Set only after the feed parses; if loading throws, it keeps its previous value and
        /// FeedDownloadComplete is not raised.
        /// </summary>
        public SyndicationFeed DownloadedFeed { get; set; }

        protected virtual void DownloadFeed(string feedUri)
        {
            WriteLine(1, "Connecting to {0}", feedUri);
            if (Credentials == null)
            {
                Credentials = XmlReaderUtils.GetCredentials(User, Pass, true);
            }
            using (XmlReader xr = XmlReaderUtils.CreateXmlReader(feedUri, XmlReaderSettings, Credentials))
            {
                SyndicationFeed downloadedFeed = SyndicationFeed.Load(xr);
                // A feed without its own base gets the reader's document URI, so relative links in
                // the feed have an absolute base to resolve against.
                if (downloadedFeed != null && downloadedFeed.BaseUri == null)
                {
                    downloadedFeed.BaseUri = new Uri(xr.BaseURI);
                }
                DownloadedFeed = downloadedFeed;
            }

            // Raised after the using block, so handlers run once the feed reader is disposed and
            // DownloadedFeed already holds the loaded feed.
            OnFeedDownloadComplete();
        }

        public event EventHandler FeedDownloadComplete;

        protected virtual void OnFeedDownloadComplete()
        {
            if (FeedDownloadComplete != null)
            {
                FeedDownloadComplete(this, EventArgs.Empty);
            }
        }

        protected override void InnerExecute()
        {
            DownloadFeed(FeedUri);
        }
    }

    /// <summary>
    /// Downloads entries from a specified feed, using an athentication mechanisim
    /// </summary>
    [Command("getfeed")]
    public class DownloadFeedEntriesCommand : DownloadFeedCommand
    {
        /// <summary>
        /// Event data for FeedEntryAvailable; a handler sets Cancel to stop the walk before the
        /// remaining entries.
        /// </summary>
        public class FeedEntryAvailbleEventArgs : CancelEventArgs
        {
            public SyndicationFeed Feed { get; set; }
            public XmlReaderSettings XmlReaderSettings { get; set; }
            public Uri ItemUri { get; set; }
            public int ItemIndex { get; set; }
            public int ItemsTotal { get; set; }
            public SyndicationItem FeedEntry { get; set; }
        }

        public event EventHandler FeedEntryAvailable;

        /// <summary>
        /// Call the FeedEntryAvailable event if there is one.
        /// </summary>
        /// <returns>Returns true if the operation was cancelled.</returns>
        protected virtual bool OnFeedEntryAvailable(XmlReaderSettings xrs, Uri itemTargetUri, int itemIndex, int itemsTotal, SyndicationItem item)
        {
            // A fresh instance per entry, so a Cancel set for one entry cannot carry over to the
            // next.
            FeedEntryAvailbleEventArgs eventArgs = new FeedEntryAvailbleEventArgs()
            {
                ItemUri = itemTargetUri,
                XmlReaderSettings = xrs,
                ItemIndex = itemIndex,
                ItemsTotal = itemsTotal
            };
            if (FeedEntryAvailable != null)
            {
                FeedEntryAvailable(this, eventArgs);
            }
            // With no subscribers Cancel keeps its default of false, so the walk continues.
            return eventArgs.Cancel;
        }

        /// <summary>
        /// Runs after the base class has loaded the feed; sender is this command, so DownloadedFeed
        /// is the feed just read. Entries go to OnFeedEntryAvailable in feed order with a 1-based
        /// index. An exception from one entry is logged and counted and the loop moves on, while a
        /// cancel returns at once without printing the summary line.
        /// </summary>
        void DownloadFeedCommand_FeedDownloadComplete(object sender, EventArgs e)
        {
            DownloadFeedCommand c = sender as DownloadFeedCommand;
            SyndicationFeed downloadedFeed = c.DownloadedFeed;
            if (downloadedFeed == null)
            {
                return;
            }

            // Starts at 1 and rises only after an entry is handled without error or cancel, so the
            // summary subtracts one: with three entries and one failure it ends at 3 and reports 2
            // downloaded.
            int downloadCounter = 1;
            int downloadFailures = 0;
            int downloadsBypassed = 0;
            Uri feedServerHost = new Uri(this.FeedUri);
            feedServerHost = new Uri(feedServerHost.GetComponents(UriComponents.SchemeAndServer, UriFormat.UriEscaped));
            int itemsTotal = downloadedFeed.Items.Count();
            WriteLine("Found {0} entries at {1}", itemsTotal, feedServerHost);
            // Download the results
            int itemIndex = 0;
            foreach (SyndicationItem item in downloadedFeed.Items)
            {
                // An entry with no source feed is linked back to the downloaded one, so code
                // holding only the item can reach the feed it came from.
                if (item.SourceFeed == null)
                {
                    item.SourceFeed = downloadedFeed;
                }

                itemIndex++;
                try
                {
                    // Inside the try, so any exception from reading the self link or from handling
                    // the entry counts as a failure instead of ending the walk.
                    Uri itemTargetUri = item.GetSelfLinkUri();

                    if (OnFeedEntryAvailable(XmlReaderSettings, itemTargetUri, itemIndex, itemsTotal, item))
                    {
                        WriteLine(1, "[{0}/{1}] {2} [Cancelled]", downloadCounter, downloadedFeed.Items.Count(), itemTargetUri);
                        // Operation was cancelled, so return now!
                        return;
                    }

                    WriteLine(1, "[{0}/{1}] {2}", downloadCounter, downloadedFeed.Items.Count(), itemTargetUri);
                    downloadCounter++;
                }
                catch (Exception ex)
                {
                    WriteError("Failed to download {0}: {1}", item, ex);
                    downloadFailures++;
                }
            }

            WriteLine("Downloaded {0} entries ({1} failed, {2} skipped)", downloadCounter - 1, downloadFailures, downloadsBypassed);
        }

        protected override void InnerExecute()
        {
            // Subscribed only for this run and removed afterwards, so repeated executions do not
            // attach the handler a second time.
            this.FeedDownloadComplete += DownloadFeedCommand_FeedDownloadComplete;
            base.InnerExecute();
            this.FeedDownloadComplete -= DownloadFeedCommand_FeedDownloadComplete;
        }
    }

    /// <summary>
    /// Converts indicators from a feed, an IOC database or an IOC directory
    /// and saves them as IOC files in a new location
    /// </summary>
    [Command("convert", Usage = "Convert between ioc file and database formats")]
    public class ConvertIOCCommand : DownloadFeedEntriesCommand
    {
        /// <summary>
        /// Compiled conversion stylesheet, loaded in InnerExecute when ConvertXsltPath is non-empty
        /// and null otherwise; applied to feed entries, database signatures and old-format files,
        /// but not to encapsulated or unencapsulated files.
        /// </summary>
        private System.Xml.Xsl.XslCompiledTransform iocTransform;

        #region Command line parameters

        [Parameter("iocdir", Usage = "Directory containing indicator resources")]
        public string IocDir { get; set; }

        [Parameter("iocdb", Usage = "Path to an IOC database XML file")]
        public string IocDbPath { get; set; }

        [Parameter("downgrade", AdvancedUsage = "Downgrades the IOC directory specified in iocdir to a single legacy IOC database XML file specified in the iocdb path")]
        public bool Downgrade { get; set; }

        [Parameter("outdir", Usage = "Output folder for generated indicator resources", DefaultValue = @".\converted\")]
        public string OutDir { get; set; }

        [Parameter("iocfile-pattern", AdvancedUsage = "Pattern for ioc files", DefaultValue = @"*.ioc")]
        public string IocFilePattern { get; set; }

        [Parameter("ioc-xpath", DefaultValue = @"//SignatureItem", AdvancedUsage = "XPath to select indicators from an IOC XML database")]
        public string IocSignatureXpath { get; set; }

        [Parameter("resource-xpath", DefaultValue = @"//resource", AdvancedUsage = "XPath to select the indicator from a MIR resource")]
        public string IocResourceXpath { get; set; }

        /// <summary>
        /// Matches a uid attribute or a uid child element of the indicator node; SelectSingleNode
        /// takes the first match in document order.
        /// </summary>
        [Parameter("uid-xpath", DefaultValue = "@uid|uid", AdvancedUsage = "XPath to select the ID node used to name the files")]
        public string UidXpath { get; set; }

        [Parameter("convert-xsltpath", DefaultValue = "ioc-133-to-14.xslt", AdvancedUsage = "Path to XSLT file to use for conversion of legacy indicators")]
        public string ConvertXsltPath { get; set; }

        [Parameter("downgrade-xsltpath", DefaultValue="ioc-14-to-133.xslt", AdvancedUsage="Path to XSLT file to use for downgrade to legacy indicators")]
        public string DowngradeXsltPath { get; set; }

        [Parameter("cleanup-xsltpath", DefaultValue = "ioc-14-to-133-cleanup.xslt", AdvancedUsage = "Path to XSLT file for cleaning up nodes with no leafs")]
        public string CleanupXsltPath { get; set; }

        #endregion

        /// <summary>
        /// Counts output files that already existed and were deleted before being rewritten;
        /// nothing in this class resets it.
        /// </summary>
        public int ReplacedCount { get; set; }

        #region ProgressChanged
        public event ProgressChangedEventHandler ProgressChanged;

        protected virtual void OnProgressChanged(ProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, e);
            }
        }
        #endregion ProgressChanged

        /// <summary>
        /// An existing file at path is deleted first, so a GUID seen twice leaves only the last
        /// write. Writer settings come from the stylesheet's output settings when a transform is
        /// given; with null settings XmlWriter.Create uses its defaults.
        /// </summary>
        protected virtual XmlWriter CreateWriter(string path, System.Xml.Xsl.XslCompiledTransform xct)
        {
            if (File.Exists(path))
            {
                ReplacedCount++;
                File.Delete(path);
            }

            XmlWriterSettings xws = null;
            if (xct != null)
            {
                xws = xct.OutputSettings;
            }
            return XmlWriter.Create(path, xws);
        }

        protected virtual void SaveIocAsFile(XmlReader xmlresource, string outDir, System.Xml.Xsl.XslCompiledTransform xct)
        {
            XmlDocument xmlIoc = new XmlDocument();
            xmlIoc.Load(xmlresource);
            // Uses the configurable resource and uid XPaths with no namespace manager, so those
            // expressions cannot use namespace prefixes.
            SaveIocAsFile(xmlIoc, outDir, this.IocResourceXpath, this.UidXpath, xct);
        }
        /// <summary>
        /// ConfigureIocNamespaces must set this for the document before GetIocFormat runs, because
        /// the format XPaths use the mioc prefix.
        /// </summary>
        public XmlNamespaceManager IocNamespaceManager { get; set; }
        public virtual XmlNamespaceManager ConfigureIocNamespaces(XmlDocument doc)
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
            xnm.AddNamespace("mioc", "http://schemas.quarizo.com/2010/ioc");
            return xnm;
        }

        /// <summary>
        /// The checks run in a fixed order. A resource wrapping a mioc:ioc is Encapsulated even if
        /// it also has a definition child. A resource with a definition child is Old, a root
        /// mioc:ioc is Unencapsulated, and anything else is Unknown.
        /// </summary>
        public virtual IOCFormat GetIocFormat(XmlDocument doc)
        {
            XmlNode n = doc.SelectSingleNode(EncapIocXPath, IocNamespaceManager);
            if (n != null)
            {
                return IOCFormat.Encapsulated;
            }
            var n1 = doc.SelectSingleNode("/resource/definition");
            if (n1 != null)
            {
                return IOCFormat.Old;
            }

            var n2 = doc.SelectSingleNode(UnEncapIocXPath, IocNamespaceManager);
            if (n2 != null)
            {
                return IOCFormat.Unencapsulated;
            }
            return IOCFormat.Unknown;
        
        }
        /// <summary>
        /// Built with the prefix that ConfigureIocNamespaces registers: /resource/mioc:ioc for a
        /// wrapped indicator and /mioc:ioc for a bare one. The Old pair selects the resource itself
        /// and names the file from a uid attribute or element.
        /// </summary>
        private String EncapIocXPath = string.Format("/resource/{0}:ioc", "mioc");
        private String UnEncapIocXPath = string.Format("/{0}:ioc", "mioc");
        private String EncapIocIDXPath = "@id";
        private String UnEncapIocIDXPath = "@id";
        private String OldIocXPath = "/resource";
        private String OldIocIDXPath = "@uid|uid";

        protected virtual void SaveIocAsFile(XmlDocument doc, string outDir, string iocxpath, string uidxpath, System.Xml.Xsl.XslCompiledTransform xct)
        {
            SaveIocAsFile(doc, outDir, iocxpath, uidxpath, xct, null);
        }

        protected virtual void SaveIocAsFile(XmlDocument doc, string outDir, string iocxpath, string uidxpath, System.Xml.Xsl.XslCompiledTransform xct, XmlNamespaceManager nsmgr)
        {
            XmlNode resourceIOCNode = null;
            // The null-manager branch serves SaveIocAsFile(XmlReader), whose XPaths carry no
            // prefixes.
            if (nsmgr == null)
            {
                resourceIOCNode = doc.SelectSingleNode(iocxpath);
            }
            else
            {
                resourceIOCNode = doc.SelectSingleNode(iocxpath,nsmgr);
            }

            if (resourceIOCNode == null)
            {
                // A missing indicator node is an error; the feed and directory loops catch it and
                // count it as a failure.
                throw new ApplicationException("Could not find ioc using xpath " + iocxpath);
            }
            SaveIocAsFile(resourceIOCNode, outDir, xct, uidxpath); 
        }

        /// <summary>
        /// Names the file from the uid text parsed as a GUID, which normalises the name:
        /// 6E0B6F5C-8A7D-4C3B-9F21-0D4E5A6B7C8D, with or without braces, becomes
        /// 6e0b6f5c-8a7d-4c3b-9f21-0d4e5a6b7c8d.ioc. A uid that is not a GUID throws
        /// FormatException before any file is touched.
        /// </summary>
        protected virtual void SaveIocAsFile(XmlNode iocnode, string outDir, System.Xml.Xsl.XslCompiledTransform xct, string uidXpath)
        {
            XmlNode uidNode = null;
            uidNode = iocnode.SelectSingleNode(uidXpath);
            if (uidNode == null)
            {
                throw new ApplicationException("Cannot find UID for filename");
            }
            string signatureId = uidNode.InnerText;

            Guid signatureGuid = new Guid(signatureId);
            string filename = $"{signatureGuid:d}.ioc";
            // Does nothing when the directory already exists, so every save can call it.
            System.IO.Directory.CreateDirectory(outDir);
            string filepath = Path.Combine(outDir, filename);
            using (System.Xml.XmlWriter outWriter = this.CreateWriter(filepath, xct))
            {
                // Without a stylesheet the node is copied unchanged; otherwise only the
                // transform's output is written.
                if (xct == null)
                {
                    iocnode.WriteTo(outWriter);
                }
                else
                {
                    xct.Transform(iocnode, outWriter);
                }
            }
        }

        /// <summary>
        /// Replaces the base hook, so FeedEntryAvailable is not raised. Instead it reports
        /// progress, fetches the entry's self-link URI with the credentials used for the feed, and
        /// saves the indicator. It always returns false, so nothing here cancels a feed conversion.
        /// </summary>
        protected override bool OnFeedEntryAvailable(XmlReaderSettings xrs, Uri indicatorUri, int itemIndex, int itemsTotal, SyndicationItem item)
        {
            // The progress value comes from Describe.IntPercent applied to the 1-based index and
            // the entry total.
            OnProgressChanged(new ProgressChangedEventArgs(Describe.IntPercent(itemIndex, itemsTotal), this));
            using (XmlReader xmlResource = XmlReaderUtils.CreateXmlReader(indicatorUri.AbsoluteUri, xrs, this.Credentials))
            {
                SaveIocAsFile(xmlResource, this.OutDir, this.iocTransform);
            }
            return false;
        }

        /// <summary>
        /// Converts the specified indicator set (the feed) into new IOC files
        /// See the DownloadFeedEntriesCommand() for more details about how the extraction is performed
        /// </summary>
        protected virtual void ConvertMirUriToIocDir()
        {
            base.InnerExecute();
        }


        /// <summary>
        /// Converts the indicators in the specified IOC database into IOC files
        /// and saves them to the output directory.
        /// </summary>
        protected virtual void ConvertIocDbToIocDir()
        {
            WriteLine(1, "Opening {0}", IocDbPath);
            int savedIocs = 0;
            int badIocs = 0;
            XmlDocument iocDbXml = new XmlDocument();
            // With no resolver, external entities or DTDs that the database references are not
            // fetched while it loads.
            iocDbXml.XmlResolver = null;
            iocDbXml.Load(this.IocDbPath);
            WriteLine("Loaded {0}", this.IocDbPath);
            // The default //SignatureItem selects every signature in the database, at any depth.
            XmlNodeList iocSignatures = iocDbXml.SelectNodes(this.IocSignatureXpath);
            WriteLine("Found {0} entries", iocSignatures.Count);
            foreach (XmlNode node in iocSignatures)
            {
                try
                {
                    SaveIocAsFile(node, this.OutDir, this.iocTransform, this.UidXpath);
                    savedIocs++;
                    // The progress line names the UID found by the same XPath as the file name.
                    WriteLine(1, "[{0}/{1}] {2}", savedIocs, iocSignatures.Count, node.SelectSingleNode(this.UidXpath).InnerText);
                }
                catch (Exception ex)
                {
                    WriteError("Error converting {0}: {1}", iocSignatures, ex);
                    badIocs++;
                    // The rethrow stops at the first bad signature: files already written stay on
                    // disk and the summary line is not printed.
                    throw;
                }
            }
            WriteLine("Wrote {0} indicators ({1} failed) to \"{2}\"",savedIocs, badIocs, this.OutDir);
        }

        /// <summary>
        /// Converts each file in IocDir that matches IocFilePattern according to its detected
        /// format; subfolders are not searched. Old files go through the conversion stylesheet. For
        /// encapsulated and unencapsulated files, only the mioc:ioc node is copied unchanged,
        /// without any resource wrapper. A file that fails to load or save is logged and counted,
        /// and the loop goes on.
        /// </summary>
        private void ConvertIocDirToIocDir()
        {
            string[] files = System.IO.Directory.GetFiles(IocDir, IocFilePattern, System.IO.SearchOption.TopDirectoryOnly);
            WriteLine("Found {0} files", files.Length);
            int fileCounter = 1;
            int badFiles = 0;
            foreach (string file in files)
            {
                try
                {
                    using (XmlReader sourceIoc = XmlReader.Create(file))
                    {
                        XmlDocument fileXmlDoc = new XmlDocument();
                        fileXmlDoc.Load(sourceIoc);

                        // Set before GetIocFormat, which reads it, and passed along so the mioc
                        // XPaths resolve when saving.
                        this.IocNamespaceManager = this.ConfigureIocNamespaces(fileXmlDoc);

                        IOCFormat iocFormat = this.GetIocFormat(fileXmlDoc);
                        // Unknown matches no case, so nothing is written, yet the file still
                        // counts toward the written total.
                        switch (iocFormat)
                        {

                            case IOCFormat.Old:
                                SaveIocAsFile(fileXmlDoc, this.OutDir, this.OldIocXPath, this.OldIocIDXPath, this.iocTransform,this.IocNamespaceManager);
                                break;
                            case IOCFormat.Unencapsulated:
                                SaveIocAsFile(fileXmlDoc, this.OutDir, this.UnEncapIocXPath, this.UnEncapIocIDXPath, null,this.IocNamespaceManager);
                                break;
                            case IOCFormat.Encapsulated:
                                SaveIocAsFile(fileXmlDoc, this.OutDir, this.EncapIocXPath, this.EncapIocIDXPath, null, this.IocNamespaceManager);
                                break;
                        }
                        fileCounter++;
                        WriteLine(1, "[{0}/{1}] {2}", fileCounter, files.Length, file);
                    }
                }
                catch (Exception ex)
                {
                    WriteError("Error converting {0}: {1}", file, ex);
                    badFiles++;
                }
            }
            WriteLine("Wrote {0} indicators ({1} failed) to \"{2}\"",fileCounter-1, badFiles, this.OutDir);
        }

        protected override void InnerExecute()
        {
            // Downgrade skips the one-source check because it needs both iocdb and iocdir at once.
            if (!Downgrade)
            {
                if (!IsOnlyOneNotNullOrEmpty(IocDbPath, IocDir, FeedUri))
                {
                    throw new CommandLineException("Specify path, directory, or feed")
                    {
                        Instance = this
                    };
                }
            }

            // The stylesheet is compiled with debugging on and with document() and embedded script
            // enabled. A relative path not found from the working directory is retried under the
            // application directory.
            if (!string.IsNullOrEmpty(this.ConvertXsltPath))
            {
                this.iocTransform = new System.Xml.Xsl.XslCompiledTransform(true);
                var xsltSettings = new System.Xml.Xsl.XsltSettings(true, true);
                XmlUrlResolver urlresolver = new XmlUrlResolver();
                string path = this.ConvertXsltPath;
                if (!File.Exists(path))
                {
                    path = Path.Combine(AssemblyUtils.GetApplicationDir(), path);
                }
                this.iocTransform.Load(path, xsltSettings, urlresolver);
                WriteLine(1, "Loaded XSLT {0}", path);
            }

            // Source precedence: feed first, then downgrade (which needs both iocdb and iocdir),
            // then database, then directory.
            if (this.FeedUri != null)
            {
                this.ConvertMirUriToIocDir();
            }
            else if (Downgrade && IocDbPath != null && IocDir != null)
            {
                DowngradeIocDir();
            }
            else if (IocDbPath != null)
            {
                this.ConvertIocDbToIocDir();
            }
            else if (IocDir != null)
            {
                this.ConvertIocDirToIocDir();
            }
            else
            {
                throw new ApplicationException("Must specify iocdir, iocdbpath or feeduri");
            }
        }

        /// <summary>
        /// Starts from base-iocdb.xml in the working directory. Each matching file in IocDir is
        /// downgraded with the DowngradeXsltPath stylesheet, and its root element is appended under
        /// /IndicatorsOfCompromise/SignatureList. The merged result is written to IocDbPath and
        /// read back through the cleanup stylesheet, then IocDbPath is overwritten with that
        /// output.
        /// </summary>
        public void DowngradeIocDir()
        {
            XmlDocument ioc11Db = new XmlDocument();
            ioc11Db.Load("base-iocdb.xml");
            var iocNode = ioc11Db.SelectSingleNode("/IndicatorsOfCompromise/SignatureList");  

            string[] files = System.IO.Directory.GetFiles(IocDir, IocFilePattern, System.IO.SearchOption.TopDirectoryOnly);
            WriteLine("Found {0} files", files.Length);
            int fileCounter = 0;
            int badFiles = 0;
            foreach (string file in files)
            {
                try
                {
                    using (XmlReader sourceIoc = XmlReader.Create(file))
                    {
                        StringWriter sw = new StringWriter();
                        Xsl.Transform(DowngradeXsltPath, sourceIoc, sw, string.Empty);
                        string newxml = sw.ToString();
                        using (XmlReader newioc11 = XmlReader.Create(new StringReader(newxml)))
                        {
                            XmlDocument newDoc = new XmlDocument();
                            newDoc.Load(newioc11);
                            // On a document, * selects only the root element, so one node is
                            // imported per downgraded file. ImportNode is needed because a node
                            // from another document cannot be appended directly.
                            foreach (XmlNode child in newDoc.SelectNodes("*"))
                            {
                                XmlNode importedNode = ioc11Db.ImportNode(child, true);
                                iocNode.AppendChild(importedNode);
                            }
                        }

                        // Starts at 0 and counts only files downgraded without error, so a clean
                        // run's progress reads 1 to n.
                        fileCounter++;
                        WriteLine(1, "[{0}/{1}] {2}", fileCounter, files.Length, file);
                    }
                }
                catch (Exception ex)
                {
                    WriteError("Error downgrading {0}: {1}", file, ex);
                    badFiles++;
                }
            }
            // The merged database must be on disk first, because the cleanup step reads it back
            // from IocDbPath.
            using (XmlWriter writer = XmlWriter.Create(IocDbPath, new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 }))
            {
                ioc11Db.WriteContentTo(writer);
            }
            StringWriter cleanioc133 = new StringWriter();
            // The reader is disposed before the StreamWriter below reopens IocDbPath to overwrite
            // it, so the file is not still held open.
            using (XmlReader dowgradedXmlReader = XmlReader.Create(IocDbPath))
            {
                Xsl.Transform(CleanupXsltPath, dowgradedXmlReader, cleanioc133, string.Empty);
            }
            // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
            using (StreamWriter output = new StreamWriter(IocDbPath, false, Encoding.Unicode))
            {
                output.Write(cleanioc133.ToString());
            }
            WriteLine("Downgraded {0} indicators ({1} failed) to \"{2}\"", fileCounter, badFiles, IocDbPath);

        }
    }

    /// <summary>
    /// Fetches a version document from the controller and parses its version element into
    /// ControllerVersion.
    /// </summary>
    [Command("ver", Usage = "Reports the specified controller version")]
    public class CheckControllerVersionCommand : CommandLineCommandBase
    {
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Reused when set, so a preconfigured client replaces the one built from the credentials.
        /// </summary>
        public WebClient WebClient { get; set; }

        #region Command Line Parameters
        [Parameter("controller", IsRequired = true, Usage = "The URI of a MIR controller (such as https://demo.example)")]
        public string MirControllerUri { get; set; }

        [Parameter("user", Usage = "The user credential for the controller")]
        public string User { get; set; }

        [Parameter("pass", Usage = "The password for the controller")]
        public string Pass { get; set; }

        [Parameter("versionpath", AdvancedUsage = "Path to a version document used to detect controller version", DefaultValue = "/version.xml")]
        public string VersionPath { get; set; }
        #endregion

        #region GetVersion
        public string GetVersion(WebClient wc, Uri baseUri)
        {
            Uri versionUri = new Uri(baseUri, this.VersionPath);
            byte[] versionDocumentBytes = wc.DownloadData(versionUri);
            MemoryStream docstream = new MemoryStream(versionDocumentBytes);
            XmlDocument doc = new XmlDocument();
            // Resolver cleared so external references in the downloaded document are not fetched.
            doc.XmlResolver = null;
            doc.Load(docstream);
            // The first version element anywhere in the document wins; its text must parse as a
            // version in InnerExecute.
            XmlNode versionNode = doc.SelectSingleNode("//version");
            if (versionNode == null)
            {
                throw new ApplicationException("Cannot get version from " + versionUri);
            }
            return versionNode.InnerText;
        }

        public Version ControllerVersion { get; set; }
        #endregion

        protected override void InnerExecute()
        {
            XmlReaderUtils.ConfigureWeakSslWarnings();

            if (this.WebClient == null)
            {
                if (Credentials == null)
                {
                    Credentials = XmlReaderUtils.GetCredentials(User, Pass, true);
                }
                this.WebClient = new WebClient() { Credentials = this.Credentials };
            }
            Uri controllerUri = new Uri( this.MirControllerUri);
            WriteLine("Connecting to {0}", controllerUri);
            string controllerVersion = GetVersion(this.WebClient, controllerUri);
            // Version parsing needs at least major.minor: 1.4.2 parses, while a bare 1 throws.
            this.ControllerVersion = new Version(controllerVersion);
            WriteLine("{0} [{1}]", controllerUri, this.ControllerVersion);
        }
    }
}
