using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Collections.Generic;
using System.ServiceModel;
using static Quarizo.CommandLine;
using Quarizo.Model;

namespace Quarizo.Commands
{
    /// <summary>
    /// <para>Validates that an IOC (XML) is correct.</para>
    /// <para>Runs an xml schema validation.</para>
    /// <para>Also confims that the term searches used refer</para>
    /// <para>to actual terms the engine uses.</para>
    /// </summary>
    [Quarizo.CommandLine.Command("check", Usage = "Checks an ioc file is valid, check its terms against one or more iocterms files")]
    public class CheckIocCommand : CommandLineCommandBase
    {
        IocReader iocReader = new IocReader();

        /// <summary>
        /// Gets or sets the IOC URI.
        /// Only one of IocUri or IocDir may be specified, not both.
        /// </summary>
        /// <value>The IOC URI.</value>
        [Quarizo.CommandLine.Parameter("ioc", Usage = "URI or path to an .ioc file to check.")]
        public string IocUri { get; set; }

        /// <summary>
        /// Gets or sets the directory path to a folder which contains files to be examined.
        /// Only one of IocUri or IocDir may be specified, not both.
        /// </summary>
        /// <value>The IOC directory path</value>
        [Quarizo.CommandLine.Parameter("iocdir", Usage = "Path to a directory of .ioc files to check.")]
        public string IocDir { get; set; }        

        /// <summary>
        /// Gets or sets the terms path.
        /// </summary>
        /// <value>The terms path.</value>
        [Quarizo.CommandLine.Parameter("terms", AllowMultiple = true, Usage = "URI or path to an .iocterms file containing ioc terms to check against")]
        public string[] TermsPath { get; set; }

        /// <summary>
        /// Gets or sets the IOC pattern.
        /// </summary>
        /// <value>The IOC pattern.</value>
        [Quarizo.CommandLine.Parameter("iocpattern", AdvancedUsage = "Specify a pattern for ioc files", DefaultValue = "*.ioc")]
        public string IocPattern { get; set; }

        /// <summary>
        /// Gets or sets the recurse SUB directories.
        /// </summary>
        /// <value>The recurse SUB directories.</value>
        [Quarizo.CommandLine.Parameter("recurse", AdvancedUsage = "Recurse subdirectories when scanning for .ioc files")]
        public bool RecurseSubDirectories { get; set; }

        /// <summary>
        /// Gets or sets an path to an XML Schema file for use as a stub for xml elements that do not have namespaces.
        /// This is used in enforcing "strict" xml and our defintion of extensibility.
        /// 
        /// New elements in the a likewise namspaceless position must come after all bound namespace positions.  If we 
        /// want an element to support less "strict" XML, we can create a stub for it with a namespace, but without
        /// defining many fields. That element will parse new namespaceless elements at a higher level. 
        /// </summary>
        /// <value>The empty schema path.</value>
        [Quarizo.CommandLine.Parameter("emptyxsd", AdvancedUsage = "Specifies an XML Schema file for nodes without a namespace", DefaultValue = @"Schemas\nonamespace.xsd")]
        public string EmptySchemaPath { get; set; }

        /// <summary>
        /// Gets or sets the ioc schema path.
        /// </summary>
        /// <value>The ioc schema path.</value>
        [Quarizo.CommandLine.Parameter("iocxsd", AdvancedUsage = "Specifies an XML Schema file for namespace http://schemas.quarizo.com/2010/ioc", DefaultValue = @"Schemas\ioc.xsd")]
        public string IocSchemaPath { get; set; }

        /// <summary>
        /// Gets or sets the ioc TR schema path.
        /// </summary>
        /// <value>The ioc TR schema path.</value>
        [Quarizo.CommandLine.Parameter("ioctrxsd", AdvancedUsage = "Specifies an XML Schema file for namespace http://schemas.quarizo.com/2010/ioc/TR/", DefaultValue = @"Schemas\ioc-tr.xsd")]
        public string IocTrSchemaPath { get; set; }

        /// <summary>
        /// Gets or sets the XML DSIG schema path.
        /// </summary>
        /// <value>The XML DSIG schema path.</value>
        [Quarizo.CommandLine.Parameter("xmldsigxsd", AdvancedUsage = "Specifies an XML Schema file for namespace http://www.w3.org/2000/09/xmldsig#", DefaultValue = @"Schemas\xmldsig-core-schema.xsd")]
        public string XmlDsigSchemaPath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to skip schema validation.
        /// </summary>
        /// <value><c>true</c> if no schemas should not be used; otherwise, <c>false</c>.</value>
        [Quarizo.CommandLine.Parameter("noschemas", AdvancedUsage = "When specified, skips validation against XSD schemas")]
        public bool NoSchemas { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to the Schema Validator should suppress known limitations of certain XML Schemas.  For example, the very common
        /// Xml Digital Signature standard uses "int" and "long" schema types for its fields, which are bounded while its 
        /// own definition provides that they should be unbounded.
        /// </summary>
        /// <value><c>true</c> if fake/known errors should be ignored; otherwise, <c>false</c>.</value>
        [Quarizo.CommandLine.Parameter("nosuppress", AdvancedUsage = "When specified no errors are suppressed (normally known limitations of certain schemas are suppressed for clarity)")]
        public bool NoSuppress { get; set; }
        
        /// <summary>
        /// Gets or sets the user to use for connecting to IocTerms service.
        /// </summary>
        /// <value>The user.</value>
        [FileParameter("user")]
        public string User { get; set; }

        /// <summary>
        /// Gets or sets the password associated with the username.
        /// </summary>
        /// <value>The password.</value>
        [FileParameter("pass")]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the logstash XPath.
        /// </summary>
        /// <value>The logstash XPath.</value>
        [Quarizo.CommandLine.Parameter("iocxpath", AdvancedUsage = "xpath to select the ioc element from a .ioc exchange format file.", DefaultValue = "/resource/{0}:ioc")]
        public string IocXPath { get; set; }

        /// <summary>
        /// Gets or sets the ioc namespace prefix.
        /// </summary>
        /// <value>The ioc namespace prefix.</value>
        [Quarizo.CommandLine.Parameter("iocxpathprefix", AdvancedUsage = "default prefix used in xpath for ioc XML", DefaultValue = "mioc")]
        public string IocNamespacePrefix { get; set; }


        /// <summary>
        /// Validation messages, resettable and reusable field, do not alter.
        /// </summary>
        Dictionary<string, List<ValidationEventArgs>> validationMessages;        
        
        /// <summary>
        /// Merge all the matching terms from the sources (files, URLs etc.) into a pre-existing list.
        /// </summary>
        /// <param name="terms"></param>
        /// <param name="uris"></param>
        protected virtual void MergeIocTermsSources(IList<IocTerm> terms, string[] uris)
        {
            // Terms are appended in the order the sources are given. Duplicates are kept.
            foreach(string uri in uris)
            {
                using(XmlReader xr = XmlReaderUtils.CreateXmlReader(uri, User, Password, true))
                {
                    IocTermList list = ReadIocTerms(xr);
                    foreach(IocTerm term in list.Terms)
                        terms.Add(term);
                }
            }
        }

        /// <summary>
        /// Read a Xml Reader of the form resource/ioc-term-collection/ioc-term
        /// into an IocTermList
        /// </summary>
        /// <param name="xr"></param>
        /// <returns></returns>
        protected virtual IocTermList ReadIocTerms(XmlReader xr)
        {
            return (IocTermList)Xml.Deserialize(xr, typeof(IocTermList));
        }

        /// <summary>
        /// Find a term that matches an IOC indicator time in our list of terms.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="terms"></param>
        /// <returns></returns>
        protected virtual IocTerm FindMatchingTerm(IocIndicator.IndicatorItem item, IocTermList terms)
        {
            // Exact, case-sensitive match on the term text. With duplicates from several terms
            // files the first one merged wins, and null means no term matched.
            return terms.Terms.Find(i => i.Text == item.Context.SearchTerm);
        }

        /// <summary>
        /// Check that all indicator items being used refer to terms we know about.  This is important as ioc-es and segui will only find 
        /// active terms which are propogated through the infrastructure.
        /// </summary>
        /// <param name="indicators"></param>
        /// <param name="terms"></param>
        protected virtual void CheckTerms(IEnumerable<IocIndicator> indicators, IocTermList terms, IList<IocIndicator.IndicatorItem> itemsWithMissingTerms, IList<IocTerm> usedTerms)
        {
            // for each indicator and its items
            // find it's corresponding term from the term list, if the term is not
            // found we need to alert the user to the issue.
            foreach (IocIndicator indicatorTerm in indicators)
            {
                // for each indiciator term must have a term with a matching value
                // if not found then the term will never match (should use Unused or Deactivated here)
                // if found then the term whould match assuming the indicator supports the term type
                foreach(var item in indicatorTerm.IndicatorItems)
                {
                    // Items with no matching term go into the missing list. Matched terms are
                    // recorded once per use, so a term can appear several times.
                    IocTerm matchingTerm = FindMatchingTerm(item, terms);
                    if (matchingTerm == null)
                        itemsWithMissingTerms.Add(item);
                    else
                        usedTerms.Add(matchingTerm);
                }

                // for embeded indicator terms i.e <And> <Or> and <IndicatorItem> containers
                CheckTerms(indicatorTerm.IocIndicators, terms, itemsWithMissingTerms, usedTerms);
            }
        }


        protected override void InnerExecute()
        {
            // build a list of possible terms
            IocTermList iocTerms = new IocTermList();
            // Must be non-null before merging, because terms are added into it and searched with
            // Find even when no terms files are given.
            iocTerms.Terms = new List<IocTerm>();
            if (TermsPath != null)
            {
                MergeIocTermsSources(iocTerms.Terms, TermsPath);
            }

            // build the list of ioc paths to check
            List<string> iocPaths = new List<string>();
            // IocUri takes precedence, so IocDir is ignored when both are given.
            if (IocUri != null)
            {
                iocPaths.Add(IocUri);
            }
            else if (IocDir != null)
            {
                // get a list of all iocs we are going to check
                string[] paths = Directory.GetFiles(IocDir, IocPattern, RecurseSubDirectories ? SearchOption.AllDirectories : 
                    SearchOption.TopDirectoryOnly);
                iocPaths.AddRange(paths);
            }
            else
            {
                throw new CommandLineException("Specify iocdir or ioc.");
            }

            // Set up with the XPath and prefix used to pick the ioc element out of each resource
            // file.
            IocReader iocReader = new IocReader();
            iocReader.IocXPath = IocXPath;
            iocReader.IocNamespacePrefix = IocNamespacePrefix;
            List<string> unrecognizedTerms = new List<string>();
            int checkCount = 0, triedCheck = 0, failedCheck = 0;

            foreach(string iocUri in iocPaths)
            {
                // Counted before the extension test, so skipped files are included in the
                // "checked" total.
                ++checkCount;

                // make sure that we can determine this file is an IOC
                // this makes sure that other xml files don't count as validation failures
                if (!Path.GetExtension(iocUri).EndsWith(IocPattern.Replace("*",string.Empty)))
                {
                    // Reached when the final extension does not end with the pattern minus its
                    // asterisks. For example, "*.ioc" gives ".ioc", so "a.xml" is skipped and
                    // "a.signed.ioc" passes. Directory.GetFiles with a three-letter extension
                    // pattern also returns longer extensions such as ".iocx", and this filters
                    // them out.
                    WriteLine(1, "Skipped {0} - does not match strict pattern {1}", iocUri, IocPattern);
                    continue;
                }
                else
                    this.IocUri = iocUri;

                // The loop just set IocUri to this file. The validation handler files messages
                // under IocUri, so it must change before the reader below can raise events.
                XmlReaderSettings xrs = new XmlReaderSettings();
                // A new dictionary per file, so messages from one file are never reported
                // under another. It is made with or without schemas, because the messages are
                // printed for every file read.
                validationMessages = new Dictionary<string, List<ValidationEventArgs>>();

                // if schema validation is enabled, i.e. the noschemas flag is not specified
                if (!NoSchemas)
                {
                    // force xml validation even if its not specified 
                    xrs.ProhibitDtd = false;
                    xrs.XmlResolver = null;

                    XmlSchemaSet schemas = new XmlSchemaSet();
                    xrs.Schemas = schemas;
                    // Added outside the try below, so an unreadable schema file ends the whole run
                    // instead of counting one failed file.
                    schemas.Add("http://schemas.quarizo.com/2010/ioc", IocSchemaPath);
                    schemas.Add("http://schemas.quarizo.com/2010/ioc/TR/", IocTrSchemaPath);
                    schemas.Add("http://www.w3.org/2000/09/xmldsig#", XmlDsigSchemaPath);
                    schemas.Add(null, EmptySchemaPath);

                    xrs.CheckCharacters = true;
                    xrs.ValidationType = ValidationType.Schema;
                    // Without ReportValidationWarnings, warnings never reach the handler.
                    // AllowXmlAttributes accepts xml:* attributes that no schema declares.
                    xrs.ValidationFlags = XmlSchemaValidationFlags.ReportValidationWarnings | XmlSchemaValidationFlags.AllowXmlAttributes;
                    // The settings object is new for each file, so the handler is attached once
                    // per reader and never stacks.
                    xrs.ValidationEventHandler += xrs_ValidationEventHandler;
                }

                // open and parse the xml file
                using (XmlReader xr = XmlReaderUtils.CreateXmlReader(IocUri, User, Password, true, xrs))
                {
                    // With a handler attached, schema errors are collected rather than thrown, so
                    // they do not raise failedCheck. Only exceptions from opening, reading or
                    // deserializing the file count as failures.
                    try
                    {
                        // read the indicator
                        IndicatorOfCompromise ioc = iocReader.ReadIndicatorFromIocResource(xr);

                        // print any validation messages
                        WriteValidationMessages(this.IocUri);

                        // validate that terms exist in the step engine
                        // only initiate the term checking if we have terms to check with
                        // only indicator items need verification 
                        // because only they check to see if values exist in searched content
                        if (TermsPath != null)
                        {
                            // must ensure that no one is using unrecognized terms
                            var iocItemsWithMissingTerms = new List<IocIndicator.IndicatorItem>();
                            var iocUsedTerms = new List<IocTerm>();

                            // Walks nested indicators recursively, so items at any depth are
                            // checked against the same merged list.
                            CheckTerms(ioc.Definition, iocTerms, iocItemsWithMissingTerms, iocUsedTerms);
                            
                            // print the results
                            if (Verbosity > 0 && iocItemsWithMissingTerms.Count > 0)
                                WriteLine(1, "{0}: {1} unrecognized terms", this.IocUri, iocItemsWithMissingTerms.Count);
                            foreach(var item in iocItemsWithMissingTerms)
                            {
                                WriteLine(1, "  [{0}] {1}", item.UniqueIdentity, item.Context.SearchTerm);
                                WriteLine(2, "\t{0} \"{1}\"", item.Condition, item.Content.Content);
                                // Collected across all files, in order of first appearance and
                                // without repeats, for the closing warning.
                                if (!unrecognizedTerms.Contains(item.Context.SearchTerm))
                                {
                                    unrecognizedTerms.Add(item.Context.SearchTerm);
                                }
                            }
                            // Counts files with at least one unrecognized term, not the number of
                            // terms.
                            if (iocItemsWithMissingTerms.Count() > 0)
                                triedCheck++;

                            // print the terms used
                            WriteLine(3, "{0} terms used [{1} possible]", iocUsedTerms.Count, iocTerms.Terms.Count);
                        }
                    }
                    catch (Exception ex)
                    {
                        // XmlSerializer reports deserialization failures as
                        // InvalidOperationException. In that case the file text is re-read from
                        // IocUri and handed to Describe with the exception.
                        InvalidOperationException ioex = ex as InvalidOperationException;
                        if (ioex != null && File.Exists(IocUri))
                        {
                            string fileXml = File.ReadAllText(IocUri);
                            string errorMessage = Describe.XmlSerializerInvalidOperationException(ioex, fileXml);
                            WriteError(errorMessage);
                        }
                        else
                        {
                            WriteError("Error in {0}:\n\t{1}", IocUri, ex.Message);
                        }
                        ++failedCheck;
                    }
                }
            }

            WriteLine("{0} checked, {1} have unrecognized terms, {2} failed", checkCount, triedCheck, failedCheck);
            if (unrecognizedTerms.Count > 0)
            {
                WriteError("WARNING: {0} Unrecognized Terms:", unrecognizedTerms.Count);
                foreach (string strterm in unrecognizedTerms)
                    WriteError("  {0}", strterm);
            }

            // The exit result is the number of files that threw while being read, so it is 0 when
            // every file could be read, even if some have schema errors or unrecognized terms.
            this.Result = failedCheck;
        }

        /// <summary>
        /// Append exception annotations for common exceptions
        /// </summary>
        /// <param name="ex"></param>
        protected virtual void AnnotateKnownExceptions(Exception ex)
        {
            // When this returns early, no exception carries a "suppress" entry, so every event is
            // printed with its severity.
            if (NoSuppress)
            {
                // we do not decorate any exceptions
                return;
            }

            // append user friendly reasons, such as what a common standard or implementation does
            // that could create a false positive error
            XmlSchemaException xse = ex as XmlSchemaException;
            if (xse != null)
            {
                FormatException nse = xse.InnerException as FormatException;
                if (nse != null)
                {
                    // Both the inner format message and the X509SerialNumber element must match.
                    // Only that combination is tagged, and the event is kept.
                    if (nse.Message.Contains("not a valid Integer") && xse.Message.Contains("http://www.w3.org/2000/09/xmldsig#:X509SerialNumber"))
                    {
                        ex.Data["suppress"] = "X509SerialNumber should be treated as an unbounded integer but the local implementation treats is as bounded.";
                        ex.Data["suppresshelpuri"] = "http://lists.w3.org/Archives/Public/w3c-ietf-xmldsig/2001JanMar/0148.html";
                    }
                }
            }
        }

        /// <summary>
        /// Writes wrapped exceptions to the screen.
        /// </summary>
        /// <param name="path"></param>
        public bool WriteValidationMessages(string path)
        {
            // No key means no validation event was raised for this file, so nothing is printed,
            // not even the summary line.
            if (!validationMessages.ContainsKey(path))
            {
                return false;
            }

            List<ValidationEventArgs> eventargs = validationMessages[path];

            // append additional information to the exceptions
            foreach (var ea in eventargs)
            {
                // Must run before the counts below, because the "suppress" entry set in each
                // exception's Data decides both the suppressed count and how each event is
                // printed. Calling it again only sets the same values.
                AnnotateKnownExceptions(ea.Exception);
            }

            List<ValidationEventArgs> errors = eventargs.FindAll(ea => ea.Severity == XmlSeverityType.Error);
            List<ValidationEventArgs> warnings = eventargs.FindAll(ea => ea.Severity == XmlSeverityType.Warning);
            // Suppressed events are still included in the error and warning counts above. A
            // suppressed error therefore still makes this method return true.
            List<ValidationEventArgs> suppressed = eventargs.FindAll(ea => ea.Exception.Data["suppress"] != null);

            WriteLine(1, "{0}: {1} XML errors, {2} XML warnings ({3} suppressed)", path, errors.Count(), warnings.Count(), suppressed.Count());

            foreach(ValidationEventArgs ea in eventargs)
            {
                if (ea.Exception.Data["suppress"] != null)
                {
                    WriteLine(1, "(Suppressed Error) {0}", ea.Exception.Data["suppress"]);
                    WriteLine(2, "(Information on Suppressed Error: {0}", ea.Exception.Data["suppresshelpuri"]);
                }
                else 
                { 
                    switch (ea.Severity)
                    {
                        case XmlSeverityType.Error :
                            // Falls back to the event's own message when Describe returns null.
                            WriteError("XML Error {0}", Describe.XmlSchemaException(ea.Exception, null) ?? ea.Message);
                            break;
                        case XmlSeverityType.Warning :
                            WriteLine(1, "XML Warning {0}", Describe.XmlSchemaException(ea.Exception, null) ?? ea.Message);
                            break;
                    }
                }
            }

            bool result = errors.Count() > 0;
            if (result)
            {
                WriteError(string.Empty);
            }
            return result;
        }


        /// <summary>
        /// Event handler for validation failure.  We have to extract the exceptions from event message +  pull out the localized text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xrs_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            if (validationMessages != null)
            {
                // Keyed by the file currently being read. IocUri is set before each reader is
                // created.
                if (!validationMessages.ContainsKey(IocUri))
                {
                    validationMessages.Add(IocUri, new List<ValidationEventArgs>());
                }
                validationMessages[IocUri].Add(e);
            }
        }
    }
}
