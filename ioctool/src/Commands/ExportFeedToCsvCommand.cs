/*
 * Exports a syndication feed by running an XSLT over the XML behind each feed entry and appending
 * every result to one output file. The base command drives the feed walk and calls
 * OnFeedEntryAvailable once per entry, while this class owns the writer shared across those calls.
 */
using System;
using System.IO;
using System.ServiceModel.Syndication;
using System.Xml;

namespace Quarizo.Commands
{
    [CommandLine.Command("exportfeed")]
    public class ExportFeedToCsvCommand : DownloadFeedEntriesCommand
    {
        [CommandLine.Parameter("xslt", Usage="Path to an xslt file to apply to each entry's downloaded XML")]
        public string XsltPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("out", Usage="The filename to write")]
        public string OutPath
        {
            get;
            set;
        }

        public TextWriter OutWriter
        {
            get;
            set;
        }

        [CommandLine.Parameter("xslt-param", Usage="Parameter string to provide to the xslt file specified in xslt")]
        public string XsltParameter
        {
            get;
            set;
        }

        protected override void InnerExecute()
        {
            // The writer stays open for the whole base run and is disposed once all entries are
            // handled, so every entry's transform output goes into the same file.
            using (OutWriter = new StreamWriter(OutPath))
            {
                base.InnerExecute();
            }
        }

        protected override bool OnFeedEntryAvailable(XmlReaderSettings xrs, Uri indicatorUri, int itemIndex, int itemsTotal, SyndicationItem item)
        {
            // Each entry's XML is fetched from its absolute URI with the command's credentials,
            // using reader settings supplied by the base command.
            using (XmlReader reader = XmlReaderUtils.CreateXmlReader(indicatorUri.AbsoluteUri, xrs, Credentials))
            {
                Xsl.Transform(XsltPath, reader, OutWriter, XsltParameter);
            }
            return false;
        }
    }
}
