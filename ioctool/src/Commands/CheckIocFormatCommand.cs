/*
 * Classifies indicator XML files into one of four formats, printing one line per file and a final
 * summary. InnerExecute gathers files from IocDir or the single IocPath and loads each into an
 * XmlDocument. It then builds a namespace manager for that document, stores it in
 * IocNamespaceManager, and asks GetIocFormat which XPath matches. GetIocFormat reads that shared
 * property, so it must be set for the current document before the call.
 */
namespace Quarizo.Commands {
    using System;
    using System.IO;
    using static Quarizo.CommandLine;
    using System.Xml;
    using Quarizo.Model;
    using System.ComponentModel;

    [Command("checkformat", Usage="Checks for the IOC format of each IOC in a folder full of .ioc files")]
    public class CheckIOCFormatCommand : CommandLineCommandBase {
        [Parameter("iocdir", Usage="Directory containing indicator resources")]
        public string IocDir { get; set; }

        [Parameter("iocpath", Usage="File containing indicator resource")]
        public string IocPath { get; set; }

        [Parameter("iocfile-pattern", AdvancedUsage="Pattern for ioc files", DefaultValue="*.ioc")]
        public string IocFilePattern { get; set; }

        public bool ContainsNonUIOC { get; set; }

        /// <summary>
        /// Evaluates to /resource/mioc:ioc, an ioc element in the mioc namespace wrapped in a
        /// resource root.
        /// </summary>
        private string EncapIocXPath = string.Format("/resource/{0}:ioc", "mioc");
        /// <summary>
        /// Evaluates to /mioc:ioc, the ioc element sitting at the document root.
        /// </summary>
        private string UnEncapIocXPath = string.Format("/{0}:ioc", "mioc");
        /// <summary>
        /// Carries no prefix, so it matches only an unqualified definition element under resource.
        /// </summary>
        private string OldIocXPath = "/resource/definition";

        public event ProgressChangedEventHandler ProgressChanged;
        protected virtual void OnProgressChanged (ProgressChangedEventArgs e) {
            var handler = ProgressChanged;
            if (handler != null)
                handler (this, e);
        }

        public XmlNamespaceManager IocNamespaceManager { get; set; }

        /// <summary>
        /// Builds a fresh manager on the document's own name table and binds the mioc prefix that
        /// the two prefixed XPaths need; being virtual, a subclass can bind more prefixes.
        /// </summary>
        public virtual XmlNamespaceManager ConfigureIocNamespaces (XmlDocument doc)
        {
            // build namespaces
            XmlNamespaceManager xmlns = new XmlNamespaceManager (doc.NameTable);
            xmlns.AddNamespace ("mioc", "http://schemas.quarizo.com/2010/ioc");
            return xmlns;
        }

        /// <summary>
        /// Tests the patterns in a fixed order and returns the first hit, so a resource root
        /// holding both an mioc:ioc and a definition child reports Encapsulated; Old and
        /// Unencapsulated need different roots, so at most one of them can match.
        /// </summary>
        public virtual IOCFormat GetIocFormat (XmlDocument doc)
        {
            XmlNode n = doc.SelectSingleNode (EncapIocXPath, IocNamespaceManager);
            if (n != null)
                return IOCFormat.Encapsulated;

            n = doc.SelectSingleNode (OldIocXPath);
            if (n != null)
                return IOCFormat.Old;

            n = doc.SelectSingleNode (UnEncapIocXPath, IocNamespaceManager);
            if (n != null)
                return IOCFormat.Unencapsulated;
            return IOCFormat.Unknown;
        }

        protected override void InnerExecute ()
        {
            // Reset so a previous run's result does not carry over; only the count gathered below
            // sets it true again, and that count includes Unknown files.
            ContainsNonUIOC = false;
            // Either parameter is enough; IocDir wins when both are given, and with neither the
            // command throws.
            if (IocDir != null || IocPath != null) {
                string[] files = null;
                if (IocDir != null) {
                    // Only the top level of the folder is searched, so files in subfolders are not
                    // checked.
                    files = Directory.GetFiles (IocDir, IocFilePattern, SearchOption.TopDirectoryOnly);
                } else {
                    files = new string[] { IocPath };
                }

                // iterate over and check each one
                this.WriteLine ("Found {0} files", files.Length);
                // fi is the 1-based index shown on each line; it advances only after a file loads,
                // so a failed file uses no index and fi - 1 at the end is the number of files
                // checked successfully.
                int fi = 1;
                int error_count = 0;
                // Example: an unencapsulated file, an old file and an unreadable file end as
                // "Checked 2 indicators (1 failed) and 1 were not Unencapsulated".
                int non_uioc_count = 0;
                foreach (string f in files)
                {
                    // A file that cannot be opened or is not well-formed XML is reported and
                    // counted in error_count, and the loop goes on to the next file.
                    try {
                        using (XmlReader r = XmlReader.Create (f)) {
                            XmlDocument doc = new XmlDocument ();
                            doc.Load (r);

                            this.IocNamespaceManager = this.ConfigureIocNamespaces (doc);

                            // determine the format
                            IOCFormat format = this.GetIocFormat (doc);

                            if (format == IOCFormat.Old)
                                this.WriteLine ("[{0}/{1}] {2} => Old IOC Format", fi, files.Length, f);
                            else if (format == IOCFormat.Unencapsulated)
                                this.WriteLine ("[{0}/{1}] {2} => Unencapsulated OpenIOC Format", fi, files.Length, f);
                            else if (format == IOCFormat.Encapsulated)
                                this.WriteLine ("[{0}/{1}] {2} => Encapsulated OpenIOC Format", fi, files.Length, f);
                            else
                                this.WriteLine ("[{0}/{1}] {2} => Unknown Format", fi, files.Length, f);

                            // mark if this pass was NOT UnEncap
                            if (format != IOCFormat.Unencapsulated)
                                non_uioc_count++;

                            fi ++;
                        }
                    } catch (Exception ex) {
                        this.WriteError ("Error checking {0}: {1}", f, ex);
                        error_count ++;
                    }
                }

                // mark that we hit a non uioc
                if (non_uioc_count > 0)
                    ContainsNonUIOC = true;

                // report
                this.WriteLine ("Checked {0} indicators ({1} failed) and {2} were not Unencapsulated OpenIOC format", fi - 1, error_count, non_uioc_count);
            } else {
                throw new ApplicationException ("Must specify iocdir");
            }
        }
    }
}
