/*
 * Uploads OpenIOC indicator files to a MIR controller over HTTP as a command-line command.
 * InnerExecute checks the controller version with a sub-command. It then gathers file paths from a
 * single file, a directory scan or a preset list, and asks a comparison sub-command which remote
 * indicators share each file's uid. For each file it replaces the colliding remote copies, skips
 * and optionally labels them, or posts the file as new, and keeps running counters that raise
 * change notifications. UploadIoc rewrites each document through optional XSLT files before the
 * POST and records the returned entry id, while ApplyLabel posts a label resource beneath a target
 * URI.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Quarizo.Model;
using static Quarizo.CommandLine;

namespace Quarizo.Commands {

    
    [Command("upload", Usage = "Uplaod a directory of ioc files onto a controller")]
    public class UploadIocsCommand : CommandLineCommandBase, INotifyPropertyChanged {

        [FileParameter("ioc", Usage = "An .ioc file to import", MustExist = true)]
        public string IocPath { get; set; }

        /// <summary>
        /// Not bound to a command-line switch, so callers can preset a list; InnerExecute appends
        /// the file or directory results to it and then drops nulls and duplicates.
        /// </summary>
        public List<String> IocPaths { get; set; }
        [Parameter("iocdir", Usage = "A directory containing .ioc files to import")]
        public string IocDir { get; set; }

        [Parameter("iocpattern", AdvancedUsage = "Pattern for ioc files", DefaultValue = "*.ioc")]
        public string IocPattern { get; set; }

        [Parameter("recurse", AdvancedUsage = "Recurse subdirectories when scanning for .ioc files")]
        public bool RecurseSubDirectories { get; set; }

        [Parameter("user", Usage = "The user credential for the controller")]
        public string User { get; set; }

        [Parameter("pass", Usage = "The password for the controller")]
        public string Pass { get; set; }

        [Parameter("iocroot", Usage = "The path to POST indicators on the controller", DefaultValue = "/workspaces/1/indicators/all/")]
        public string IndicatorRoot { get; set; }

        [Parameter("controller", IsRequired = true, Usage = "The URI of a MIR controller (such as https://controller.example)")]
        public string MirControllerUri { get; set; }

        [Parameter("nocheck", AdvancedUsage = "When specified, skips check for existing ioc with same uid")]
        public bool NoCheckExists { get; set; }

        [Parameter("replace", AdvancedUsage = "When specified, replaces indicators with same uid if the local indicator's last-modified date is newer")]
        public bool ReplaceIfNewer { get; set; }

        [Parameter("force-replace", AdvancedUsage = "When specified, replaces indicators with same uid regardless of last-modified or signature")]
        public bool ForceReplace { get; set; }

        [Parameter("label-collisions", AdvancedUsage = "When specified, appends a label to indicators which would be replaced. Specify the label with 'collision-label-format'.")]
        public bool ApplyLabelOnCollision { get; set; }

        /// <summary>
        /// When left empty, InnerExecute fills this from ControllerImportInfo.GetDefault() before
        /// any upload.
        /// </summary>
        [Parameter("collision-label-format", AdvancedUsage = "Specifies the format used for labels applied by the 'label-collisions' switch.")]
        public string CollisionLabelText { get; set; }

        [Parameter("label", AdvancedUsage = "When specified, appends a label to indicators as they are imported. Specify the label with 'label-format'")]
        public bool ApplyLabelOnImport { get; set; }
        
        [Parameter("label-format", AdvancedUsage = "Specifies the format used for labels applied by the 'label' switch.")]
        public string ImportedLabelText { get; set; }

        [Parameter("failfast", AdvancedUsage = "When specified, terminates the upload operation on any error rather than continuing to the next file.")]
        public bool FailFast { get; set; }

        [Parameter("strictssl", AdvancedUsage = "When specified, uses strict SSL cert validation (Certificate names must match)")]
        public bool StrictSsl { get; set; }

        /// <summary>
        /// Resolved relative to each labelled resource URI, so a resource URI ending in a slash
        /// gets attributes/ appended, while one without a trailing slash has its last segment
        /// replaced.
        /// </summary>
        [Parameter("attributespath", AdvancedUsage = "Path to a URL to apply a label to a resource", DefaultValue="attributes/")]
        public string AttributesPath { get; set; }


        /// <summary>
        /// Format for a path to filter for a label by name
        /// </summary>
        [Parameter("label-filter-format", AdvancedUsage = "Format for a path to filter for a label by name", DefaultValue = "/workspaces/1/attributes/all/?filter=name,like,%22{0}%22")]
        public string LabelFilterFormat { get; set; }

        /// <summary>
        /// Skips only the minimum-version abort; the 1.3 detection against MaxOneThreeVersion still
        /// runs.
        /// </summary>
        [Parameter("noversioncheck", AdvancedUsage = "When specified, minversion is ignored and no version check occurs.")]
        public bool NoVersionCheck { get; set; }

        [Parameter("minversion", AdvancedUsage = "The minimum MIR controller version that supports import of the specified IOCs. Specify -noversioncheck to try regardless.", DefaultValue = "1.3.19.11")]
        public string MinVersion { get; set; }

        [Parameter("maxonethreeversion", AdvancedUsage = "The minimum MIR 1.3 controller version that supports import of the specified IOC files. Specify -noversioncheck to try regardless.", DefaultValue = "1.5.6.0")]
        public string MaxOneThreeVersion { get; set; }

        /// <summary>
        /// InnerExecute overwrites this after the version check, so a value set before execution
        /// does not last past that point; UploadIoc reads it to decide whether to run the two extra
        /// 1.3 transforms.
        /// </summary>
        [DefaultValue(false)]
        public bool IsOneThree { get; set; }

        [Parameter("nostriphref", AdvancedUsage = "When specified, does not strip the href attribute from uploaded ioc resources.")]
        public bool SuppressStripResourceHref { get; set; }

        [Parameter("nosyncresourcename", AdvancedUsage = "When specified, does not set the resource name attribute to match the ioc's short description.")]
        public bool SuppressSyncResourceNameWithIoc { get; set; }

        /// <summary>
        /// Filled only when collision labelling is on; it holds the absolute URL that filters the
        /// controller's attributes by the collision label name, printed at the end of the run.
        /// </summary>
        public String ResultCollisionLabelUri { get; set; }
        /// <summary>
        /// Set after an imported file has been labelled, using the same filter format as the
        /// collision label.
        /// </summary>
        public String ResultImportedLabelUri { get; set; }
        /// <summary>
        /// When preset by a caller, InnerExecute keeps it and does not build credentials from User
        /// and Pass.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Compared case-insensitively against each file's uid inside UploadIoc; a null or empty
        /// array disables the filter.
        /// </summary>
        [Parameter("id", AdvancedUsage = "When specified, only specified ids are imported.")]
        public string[] IncludeOnlyIdList { get; set; }

        // the set of uris to which indicators were uploaded with the ForceReplace switch
        public List<string> ForceReplacedUris { get; set; }

        // the set of uris to which indicators were sent
        public List<string> SentUris { get; set; }

        public event ProgressChangedEventHandler ProgressChanged;
        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed between the
        /// test and the call cannot lead to a call through null.
        /// </summary>
        protected virtual void OnProgressChanged(ProgressChangedEventArgs e) {
            var h = ProgressChanged;
            if (null != h) {
                h(this, e);
            }
        }

        /// <summary>
        /// Opens the file with an XmlReader, parses it with IocReader and returns the indicator Id,
        /// or null for a null path; it reads the whole file, and InnerExecute and UploadIoc call it
        /// again for the same path.
        /// </summary>
        protected virtual string GetUid(string iocpath) {
            if (null == iocpath) return null;
            using (XmlReader reader = XmlReader.Create(iocpath)) {
                var iocReader = new IocReader();
                IndicatorOfCompromise ioc = iocReader.ReadIndicatorFromIocResource(reader);
                return ioc.Id;
            }
        }

        /// <summary>
        /// Compares each preamble byte with the character at the same position in the text and cuts
        /// off the characters that matched before the first mismatch, or all preamble-length
        /// characters when every one matches; text is returned unchanged when the encoding has no
        /// preamble or encodes to fewer bytes than the preamble.
        /// </summary>
        public static string StripEncodingPreamble(string text, Encoding encoding) {
            var encoded = encoding.GetBytes(text);
            var preamble = encoding.GetPreamble();

            if (0==preamble.Length || encoded.Length<preamble.Length) {
                return text;
            }

            for (int i = 0; i < preamble.Length; i++) {
                if (preamble[i] != text[i]) {
                    return text.Substring(i);
                }
            }
            return text.Substring(preamble.Length);
        }

        /// <summary>
        /// Uploads the iocPath to the specified uri
        /// </summary>
        public bool UploadIoc(WebClient wc, Uri postUri, string path) {
            // Passing null as the date means no last-modified comparison, so the file is posted
            // unless the id filter rejects it.
            return UploadIoc(wc, postUri, path, null);
        }


        /// <summary>
        /// Uploads the iocPath to the specified uri
        /// </summary>
        public bool UploadIoc(WebClient wc, Uri postUri, string path, DateTime? onlyIfNewerThan) {
            // Returns false without touching the network when an id filter is set and this file's
            // uid is not in it; true means a POST was made, and any failure surfaces as an
            // exception.
            var uid = GetUid(path);
            if (null != IncludeOnlyIdList && IncludeOnlyIdList.Length > 0) {
                if (null==IncludeOnlyIdList.FirstOrDefault(thisid => thisid != null && thisid.ToLower() == uid.ToLower())) {
                    WriteLine(1, "Skipping {0}: does not match any of the {1} ids specified.", uid, IncludeOnlyIdList.Length);
                    return false;
                }
            }

            IocReader iocReader = new IocReader();
            object result = null;
            XmlDocument iocDocument = new XmlDocument();
            // A null XmlResolver keeps XmlDocument from fetching external DTDs or entities that
            // the file refers to.
            iocDocument.XmlResolver = null;
            using (var reader = new StreamReader(path, false)) {
                iocDocument.Load(reader);               
            }

            IndicatorOfCompromise ioc = iocReader.ReadIndicatorFromIocResource(iocDocument);
            if (ioc == null) {
                // Raised instead of returning false so that callers count it as a failure in their
                // catch blocks rather than as a skip.
                throw new ApplicationException(string.Format("Failed to read ioc from {0}", path));
            }
            // Used for ReplaceIfNewer: with a remote date of 2020-01-01, a local LastModified on
            // or before that returns false and nothing is sent; only a strictly later local date
            // goes on to the POST.
            if (onlyIfNewerThan != null) {
                var local = ioc.LastModified;
                DateTime remote = onlyIfNewerThan.Value;
                if (local <= remote) {
                    return false;
                }
            }

            if (!SuppressStripResourceHref) {
                // Removes the href attribute from the resource element unless nostriphref was
                // given, and the next step copies the indicator's short description into the name
                // attribute unless nosyncresourcename was given.
                iocReader.SetResourceAttribute(iocDocument, "href", null);
            }
            if (!SuppressSyncResourceNameWithIoc) {
                iocReader.SetResourceAttribute(iocDocument, "name", ioc.ShortDescription);
            }

            // get fixed document as string
            string iocText = iocDocument.OuterXml;

            // The edited document is serialized and reparsed so the first transform reads the
            // fixed text rather than the original file.
            XmlDocument transformSource = new XmlDocument();
            transformSource.XmlResolver = null;
            transformSource.LoadXml(iocText);

            XslCompiledTransform transform = new XslCompiledTransform(true);
            // Enables the XSLT document() function and embedded script blocks for the stylesheet,
            // and the true passed to XslCompiledTransform turns on debug mode.
            XsltSettings xsltSettings = new XsltSettings(true, true);
            XmlUrlResolver xsltResolver = new XmlUrlResolver();

            // Looked up first in the working directory and then next to the application; if
            // neither copy exists, iocText passes through untransformed.
            string xsltPath = "uioc-to-eioc.xslt";
            if (!File.Exists(xsltPath)) {
                xsltPath = Path.Combine(AssemblyUtils.GetApplicationDir(), xsltPath);
            }

            if (File.Exists(xsltPath)) {
                transform.Load(xsltPath, xsltSettings, xsltResolver);
                XmlWriterSettings xmlWriterSettings = null;
                if (null != transform) {
                    xmlWriterSettings = transform.OutputSettings;
                }
                StringBuilder xsltSb = new StringBuilder();
                // An XmlWriter over a StringBuilder writes a utf-16 XML declaration, which is the
                // exact string removed again before the POST.
                XmlWriter xw = XmlWriter.Create(xsltSb, xmlWriterSettings);
                transform.Transform(transformSource, xw);
                iocText = xsltSb.ToString();
            }

            // The 1.3 path runs two more stylesheets in sequence, each skipped silently when its
            // file cannot be found.
            if (IsOneThree) {
                {
                    transform = new XslCompiledTransform(true);
                    xsltSettings = new XsltSettings(true, true);
                    xsltResolver = new XmlUrlResolver();

                    xsltPath = "ioc-14-to-133.xslt";
                    if (!File.Exists(xsltPath)) {
                        xsltPath = Path.Combine(AssemblyUtils.GetApplicationDir(), xsltPath);
                    }

                    if (File.Exists(xsltPath)) {
                        transform.Load(xsltPath, xsltSettings, xsltResolver);
                        XmlWriterSettings xmlWriterSettings = null;
                        if (null != transform) {
                            xmlWriterSettings = transform.OutputSettings;
                        }
                        StringBuilder xsltSb = new StringBuilder();
                        XmlWriter xw = XmlWriter.Create(xsltSb, xmlWriterSettings);
                        // This transform reads iocDocument, the href/name-adjusted source, rather
                        // than the uioc-to-eioc output, so when the stylesheet exists its result
                        // replaces that earlier output.
                        transform.Transform(iocDocument, xw);
                        iocText = xsltSb.ToString();
                    }
                }

                // The current text, from whichever earlier step last ran, is parsed again as the
                // input to the final 1.3 conversion.
                XmlDocument converterSource = new XmlDocument();
                converterSource.XmlResolver = null;
                converterSource.LoadXml(iocText);

                transform = new XslCompiledTransform(true);
                xsltSettings = new XsltSettings(true, true);
                xsltResolver = new XmlUrlResolver();

                xsltPath = "ioc-133-to-mir133.xslt";
                if (!File.Exists(xsltPath)) {
                    xsltPath = Path.Combine(AssemblyUtils.GetApplicationDir(), xsltPath);
                }

                if (File.Exists(xsltPath)) {
                    transform.Load(xsltPath, xsltSettings, xsltResolver);
                    XmlWriterSettings xmlWriterSettings = null;
                    if (null != transform) {
                        xmlWriterSettings = transform.OutputSettings;
                    }
                    StringBuilder xsltSb = new StringBuilder();
                    XmlWriter xw = XmlWriter.Create(xsltSb, xmlWriterSettings);
                    transform.Transform(converterSource, xw);
                    iocText = xsltSb.ToString();
                }
            }

            // strip encoding
            var strippedEncodingText = StripEncodingPreamble(iocText, Encoding.UTF8);

            // strip xml/xslt noise
            strippedEncodingText = strippedEncodingText.Replace(@"<?xml version=""1.0"" encoding=""utf-16""?>", "");
            // Removes the comment that a conversion stylesheet leaves behind, and the next line
            // trims leading line breaks and spaces so the body begins with the root element.
            strippedEncodingText = strippedEncodingText.Replace(@"<!--Converted from an OpenIOC ioc element-->", "");
            strippedEncodingText = strippedEncodingText.TrimStart('\r', '\n', ' ');

            // POSTs the text with the WebClient's current credentials and headers; HTTP errors
            // arrive as exceptions to the caller.
            result = wc.UploadString(postUri, strippedEncodingText);

            var resultText = result as string;
            if (resultText != null) {
                var cleanedAtomResult = StripEncodingPreamble(resultText, Encoding.UTF8);
                // The response is read as an Atom entry, and its Id is added to SentUris, so
                // SentUris must already exist, which InnerExecute sees to before any upload.
                var iocEntry = iocReader.ReadIocEntryFromIocResource(cleanedAtomResult);
                result = iocEntry.Id;
                SentUris.Add(result.ToString());
            }
            return true;
        }

        private int sentCount;
        /// <summary>
        /// SentCount, TotalToSend, FailedCount and ReadCount raise PropertyChanged on every set,
        /// even when the value is unchanged, and never raise PropertyChanging.
        /// </summary>
        public virtual int SentCount {
            get {
                return sentCount;
            }
            set {
                sentCount = value;
                OnPropertyChanged("SentCount");
            }
        }

        private int totalToSend;
        public virtual int TotalToSend {
            get {
                return totalToSend;
            }
            set {
                totalToSend = value;
                OnPropertyChanged("TotalToSend");
            }
        }

        private int failedCount;
        public virtual int FailedCount {
            get {
                return failedCount;
            }
            set {
                failedCount = value;
                OnPropertyChanged("FailedCount");
            }
        }

        private int readCount;
        public virtual int ReadCount {
            get {
                return readCount;
            }
            set {
                readCount = value;
                OnPropertyChanged("ReadCount");
            }
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Raised when a property value is about to be changed.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Raises the <seealso cref="PropertyChanging"/> event.
        /// </summary>
        /// <param name="property">Name of the property being changed</param>
        protected virtual void OnPropertyChanging(string property) {
            if ( PropertyChanging != null ) {
                PropertyChanging(this, new PropertyChangingEventArgs(property));
            }
        }
        /// <summary>
        /// Raised after a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="property">Name of the property that has changed</param>
        protected virtual void OnPropertyChanged(string property) {
            if ( PropertyChanged != null ) {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        private int skippedCount;
        /// <summary>
        /// Unlike the plain counters above, the setters from here on raise PropertyChanging and
        /// PropertyChanged only when the new value differs from the stored one.
        /// </summary>
        public int SkippedCount { get { return skippedCount; } set { if ( value != skippedCount ) { OnPropertyChanging("SkippedCount"); skippedCount = value; OnPropertyChanged("SkippedCount"); } } }

        private int skippedInstances;
        public int SkippedInstances { get { return skippedInstances; } set { if ( value != skippedInstances ) { OnPropertyChanging("SkippedInstances"); skippedInstances = value; OnPropertyChanged("SkippedInstances"); } } }

        private int replacedCount;
        public int ReplacedCount {
            get {
                return replacedCount;
            }
            set {
                if ( value != replacedCount ) {
                    OnPropertyChanging("ReplacedCount");
                    replacedCount = value;
                    OnPropertyChanged("ReplacedCount");
                }
            }
        }

        private int replacedInstances;
        public int ReplacedInstances {
            get {
                return replacedInstances;
            }
            set {
                if ( value != replacedInstances ) {
                    OnPropertyChanging("ReplacedInstances");
                    replacedInstances = value;
                    OnPropertyChanged("ReplacedInstances");
                }
            }
        }
        /// <summary>
        /// Kept after execution so callers can read the controller version it reported.
        /// </summary>
        public CheckControllerVersionCommand CheckVersion { get; set; }

        protected override void InnerExecute() {
            // Empty label texts are filled from the controller import defaults before any label or
            // filter URL is built from them.
            if (string.IsNullOrEmpty(ImportedLabelText)) {
                ImportedLabelText = ControllerImportInfo.GetDefault().ImportedLabelText;
            }

            if (string.IsNullOrEmpty(CollisionLabelText)) {
                CollisionLabelText = ControllerImportInfo.GetDefault().CollisionLabelText;
            }

            // New lists on each run, so URIs from an earlier execution do not carry over.
            ForceReplacedUris = new List<string>();
            SentUris = new List<string>();

            // The check on IocPath, IocDir and IocPaths must pass before any network work starts,
            // otherwise the command fails with a CommandLineException tied to this instance.
            if (!IsOnlyOneNotNullOrEmpty(new object[] { IocPath, IocDir, IocPaths })) {
                throw new CommandLineException("Specify path, directory, but not both") {
                    Instance = this
                };
            }

            Uri controllerUri = new Uri(MirControllerUri);
            Uri postUri = new Uri(controllerUri, IndicatorRoot);
            // Without strictssl the helper is called once, before the first request, and it
            // applies to every request that follows.
            if (!StrictSsl) {
                WriteLine(1, "Using loose SSL requirements (allow unmatched name)");
                XmlReaderUtils.ConfigureWeakSslWarnings();
            }

            if (null == Credentials) {
                Credentials = XmlReaderUtils.GetCredentials(User, Pass, true);
            }

            using (WebClient wc = new WebClient()) {
                wc.Credentials = Credentials;

                try {
                    // The version sub-command shares this WebClient, so it runs with the same
                    // credentials as the uploads.
                    CheckVersion = new CheckControllerVersionCommand {
                        WebClient = wc,
                        MirControllerUri = MirControllerUri,
                    };

                    ExecuteSubCommand(CheckVersion);

                    // A malformed MinVersion or MaxOneThreeVersion string throws here and is
                    // handled by the catch below like a connection failure, with Result -2.
                    var minVersion = new Version(MinVersion);
                    if (!NoVersionCheck && CheckVersion.ControllerVersion < minVersion) {
                        throw new ApplicationException(string.Format("Aborting. Controller does not meet minimum version requirement {0} (Reports {1})", minVersion, CheckVersion.ControllerVersion));
                    }

                    if (CheckVersion.ControllerVersion >= new Version(MaxOneThreeVersion))
                    {
                        IsOneThree = false; 
                    }
                    else
                    {
                        IsOneThree = true;
                    }
                }
                catch (Exception ex) {
                    // Any error during the version step ends the command before files are read,
                    // with the error stored in Exception and Result set to -2.
                    Exception = ex;
                    WriteError("Error contacting {0}:\n{1}", controllerUri, ex.Message);

                    string formattedMessage = FormatWebException(ex);
                    if (formattedMessage != null) {
                        WriteError(1, formattedMessage);
                    }
                    Result = -2;
                    return;
                }

                if (null == IocPaths) {
                    IocPaths = new List<string>();
                }
                // A directory takes precedence: its files matching IocPattern, for example *.ioc,
                // are added, searching subdirectories only with recurse; otherwise the single
                // IocPath is added, even when null.
                if (!string.IsNullOrEmpty(IocDir)) {
                    SearchOption searchOption = RecurseSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                    string[] ids = Directory.GetFiles(IocDir, IocPattern, searchOption);
                    IocPaths.AddRange(ids);
                } else {
                    IocPaths.Add(IocPath);
                }

                // cleanup
                IocPaths = new List<string>((from id in IocPaths where id != null select id).Distinct());

                // Check for collisions
                var iocUids = IocPaths.ConvertAll(path => GetUid(path));
                // Gets every file's uid in one list, so the controller can be asked once which
                // remote indicators share those ids.
                var cic = new CompareIndicatorsToControllerCommand {
                    Credentials = Credentials,
                    IdsToCheck = iocUids,

                    Verbosity = 2,

                    MirControllerUri = MirControllerUri
                };

                // Relays the comparison's percentage under the Checking Collisions label so
                // listeners see one progress stream.
                cic.ProgressChanged += (s, e) => {
                    OnProgressChanged(new ProgressChangedEventArgs(e.ProgressPercentage, "Checking Collisions"));
                };

                // With nocheck the comparison is not run, and the collision block below relies on
                // whatever RemoteCollidingIocs holds without it.
                if (!NoCheckExists) {
                    ExecuteSubCommand(cic);
                }


                // The three per-file counters below decide the outcome: any replace, ignore or
                // date skip counts as a collision for this file and stops the new POST.
                TotalToSend = IocPaths.Count;
                WriteLine("Sending {0} iocs to {1}", TotalToSend, postUri);
                foreach (string path in IocPaths) {
                    var replaced = 0;
                    var ignored = 0;
                    var skipped = 0;
                    // The pre-increment gives a 1-based position, so the third file prints [3/10]
                    // and reports its progress from 3 of 10.
                    WriteLine(1, "[{0}/{1}] {2}", ++ReadCount, TotalToSend, path);
                    OnProgressChanged(new ProgressChangedEventArgs(Describe.IntPercent(ReadCount, TotalToSend), "Sending"));
                    var id = GetUid(path);

                    if (null != cic.RemoteCollidingIocs) {
                        // Check for conflict
                        var cols = from kv in cic.RemoteCollidingIocs where kv.Value.Id == id select kv.Key;
                        if (ForceReplace) {
                            WriteLine(1, "Replacing all {1} instances of {0}", id, cols.Count());
                        }
                        foreach (var col in cols) {
                            // we already know it has the same id

                            if (ForceReplace || ReplaceIfNewer) {
                                // ForceReplace posts over each colliding URI with no date check;
                                // ReplaceIfNewer posts only when the local LastModified is later
                                // than the remote one, and otherwise counts a date skip and may
                                // label the remote copy.
                                try {
                                    // check date
                                    if (ForceReplace) {
                                        UploadIoc(wc, col, path, null);
                                        ReplacedInstances++;
                                        replaced++;
                                    } else {
                                        if (!UploadIoc(wc, col, path, cic.RemoteCollidingIocs[col].LastModified)) {
                                            WriteLine(1, "Not replacing {0} [{1}]: local has same or older last-modified date.", id, col);
                                            SkippedInstances++;
                                            skipped++;
                                            if (ApplyLabelOnCollision) {
                                                ApplyLabel(wc, col, CollisionLabelText);
                                                WriteLine(1,"  Labeled {0} '{1}'", col, CollisionLabelText);
                                            }
                                        } else {
                                            WriteLine(2, "Replacing {0} [{1}]: local has a newer last-modified date.", id, col);
                                            ReplacedInstances ++;
                                            replaced ++;
                                        }
                                    }
                                    // Continue skips the plain collision handling below, so a
                                    // replaced or date-skipped instance is never counted as
                                    // ignored as well.
                                    continue;
                                } catch (Exception ex) {
                                    // A failed replacement counts as a failure, and the loop moves
                                    // on to the next colliding URI of the same file.
                                    FailedCount++;
                                    WriteError("Error replacing {0} with {1}:\n{2}", col, path, ex.Message);
                                    string formattedMessage = FormatWebException(ex);
                                    if (formattedMessage != null) {
                                        WriteError(formattedMessage);
                                    }
                                    continue;
                                }
                            }

                            // here we are skipping due to collision
                            WriteLine(1, "Skipped {0} due to collision", id, cols.Count());
                            // Reached only when neither replace switch is set: each colliding
                            // remote copy is left alone, counted as ignored and skipped, and
                            // labelled when label-collisions is on.
                            ignored++;
                            SkippedCount++;
                            if (ApplyLabelOnCollision) {
                                ApplyLabel(wc, col, CollisionLabelText);
                                WriteLine(1, "  Labeled {0} '{1}'", col, CollisionLabelText);
                            } else {
                                WriteLine(2, "  {0}", col);
                            }
                        }
                    }
                    // If we are replacing collisions, we do it above. Here, we still have to set the collision label uri.
                    if (ApplyLabelOnCollision) {
                        ResultCollisionLabelUri = new Uri(controllerUri, string.Format(LabelFilterFormat, CollisionLabelText)).AbsoluteUri;
                    }

                    // send if no collisions are ignored or replaced
                    if (replaced == 0 && ignored == 0 && skipped == 0) {
                        try {
                            // The label is applied only when UploadIoc actually posted; the
                            // created resource comes from the Location header of that last
                            // response, resolved against postUri.
                            if (UploadIoc(wc, postUri, path) && ApplyLabelOnImport) {
                                var sentUri = new Uri(postUri, wc.ResponseHeaders[HttpResponseHeader.Location]);
                                ApplyLabel(wc, sentUri, ImportedLabelText);
                                WriteLine(1, "  Labeled {0} '{1}'", sentUri, ImportedLabelText);
                                ResultImportedLabelUri = new Uri(controllerUri, string.Format(LabelFilterFormat, ImportedLabelText)).AbsoluteUri;
                            }
                            // Reached only when UploadIoc did not throw.
                            SentCount++;
                        } catch (Exception ex) {
                            FailedCount++;
                            WriteError("Error sending {0}:\n{1}", path, ex.Message);
                            string formattedMessage = FormatWebException(ex);
                            if (formattedMessage != null) {
                                WriteError(formattedMessage);
                            }
                        }
                    }
                    if (replaced > 0 || ignored > 0 || skipped > 0) {
                        // Counts files, not instances: a file that collided with three remote
                        // copies adds one here, while the per-instance counters rise by three.
                        ReplacedCount++;
                    }

                    // FailedCount covers the whole run, so with failfast the loop stops after the
                    // first file that records any failure.
                    if (FailedCount > 0 && FailFast) {
                        break;
                    }
                }
                // The slots map as follows: collisions is ReplacedCount, instances replaced is
                // ReplacedInstances, instances ignored due to date is SkippedInstances, and
                // instances skipped is SkippedCount.
                WriteLine("{0} read:  {1} new, {2} collisions ({3} instances replaced / {4} instances ignored due to date / {5} instances skipped), {6} failed",
                    ReadCount, SentCount, ReplacedCount, ReplacedInstances, SkippedInstances, SkippedCount, FailedCount);
                if (null != ResultCollisionLabelUri) {
                    WriteLine("Review collisions at {0}", ResultCollisionLabelUri);
                }
            }
        }

        /// <summary>
        /// Posts a label resource to the attributes path under the target URI and returns whether
        /// the response text contains the escaped label name.
        /// </summary>
        bool ApplyLabel(WebClient wc, Uri uri, string labelText) {
            Uri attributesUri = new Uri(uri, AttributesPath);

            string xml;
            // A label-template.xml in the working directory overrides the built-in template; it
            // passes through string.Format, so its {0} takes the label text and any literal braces
            // must be doubled.
            if (File.Exists("label-template.xml")) {
                xml = File.ReadAllText("label-template.xml");
            } else {
                xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<resource xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" name=""{0}"" xsi:type=""Label"" mime_type=""application/vnd.quarizo.label+xml""></resource>";
            }

            // Only double quotes are escaped, because the text is placed inside the quoted name
            // attribute; the same escaped form is searched for in the response.
            var escapedText = labelText.Replace("\"", "&quot;");
            var data = string.Format(xml, escapedText);
            var response = wc.UploadString(attributesUri, data);

            return response.Contains(escapedText);
        }

        /// <summary>
        /// Returns null unless the exception is a WebException carrying a response, in which case
        /// it reads the response body and formats it as [status] response URI, a blank line, then
        /// the body; callers print the result only when it is not null.
        /// </summary>
        private string FormatWebException(Exception ex) {
            WebException webEx = ex as WebException;
            if (webEx != null) {
                if (webEx.Response != null) {
                    string responseText = null;
                    using (StreamReader reader = new StreamReader(webEx.Response.GetResponseStream())) {
                        responseText = reader.ReadToEnd();
                    }
                    return string.Format("[{0}] {1}\n\n{2}", webEx.Status, webEx.Response.ResponseUri, responseText);
                }
            }
            return null;
        }
    }
}
