/*
 * Drives the "terms" and "merge-terms" commands through ToolRunner against term files written into
 * temp folders. The tests cover upgrading a legacy term file to the ioctermlist format, the read
 * summary with its warning and error counts, the failure on a missing file, and merging lists
 * keyed on term text. The terms command runs inside ToolFolder so the tool's own files resolve
 * from the current directory. Written files are checked by deserializing them with
 * Xml.Deserialize.
 */
using System.IO;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    public class TermsTests
    {
        /// <summary>
        /// Namespace of the current term list format; the legacy file below uses none.
        /// </summary>
        const string TermsNs = "http://schemas.quarizo.com/2010/ioc";

        [Fact]
        public void UpgradesLegacyIndicatorTermsAndChecksTheResult()
        {
            string dir = ToolRunner.TempDir();
            string legacy = Path.Combine(dir, "IndicatorTerms.xml");
            // Each legacy Term's attributes map onto an IocTerm, checked below on the second term:
            // type becomes DisplayType, title becomes Title, context becomes TermSource and the
            // element text becomes Text.
            File.WriteAllText(legacy,
                "<IndicatorTerms version=\"1.3.3\"><MIR>" +
                "<Term type=\"string\" title=\"File Name\" context=\"mir\">FileItem/FileName</Term>" +
                "<Term type=\"int\" title=\"Process Id\" context=\"mir\">ProcessItem/pid</Term>" +
                "</MIR></IndicatorTerms>");
            string upgraded = Path.Combine(dir, "new.iocterms");

            string output;
            int rc;
            using (new ToolFolder())
            {
                rc = ToolRunner.Run(out output, "terms", "-terms:" + legacy, "-upgradeto:" + upgraded);
            }

            Assert.Equal(0, rc);
            // Both legacy terms are read with nothing flagged; the text after "Last modified" is
            // left unchecked here.
            Assert.Contains("2 of 2 read with 0 warnings, 0 errors. [Last modified ", output);
            IocTermList list = Xml.Deserialize<IocTermList>(upgraded);
            IocTerm pid = list.Terms[1];
            Assert.Equal("ProcessItem/pid", pid.Text);
            Assert.Equal("Process Id", pid.Title);
            Assert.Equal("int", pid.DisplayType);
            Assert.Equal("mir", pid.TermSource);
        }

        [Fact]
        public void CountsTermsWithoutDisplayTypeOrTextAndNeedsAnExistingFile()
        {
            string dir = ToolRunner.TempDir();
            string terms = Path.Combine(dir, "bad.iocterms");
            // Of the three terms, one lacks display-type and one lacks text. The summary counts
            // these as one warning and one error.
            File.WriteAllText(terms,
                "<ioctermlist xmlns=\"" + TermsNs + "\" last-modified=\"2020-01-02T03:04:05Z\">" +
                "<iocterm text=\"FileItem/FileName\" display-type=\"string\" />" +
                "<iocterm text=\"FileItem/Md5sum\" />" +
                "<iocterm title=\"No text\" display-type=\"string\" />" +
                "</ioctermlist>");

            string output;
            using (new ToolFolder())
            {
                ToolRunner.Run(out output, "-nobanner", "terms", "-terms:" + terms);
                // The list's last-modified attribute is echoed in the summary line.
                Assert.Contains("3 of 3 read with 1 warnings, 1 errors. [Last modified 2020-01-02T03:04:05", output);
                Assert.Contains("missing value for text", output);

                // A terms file that doesn't exist makes the command return 1 rather than throw.
                Assert.Equal(1, ToolRunner.Run(out output, "-nobanner", "terms", "-terms:" + Path.Combine(dir, "none.iocterms")));
                Assert.Contains("does not exist", output);
            }
        }

        [Fact]
        public void MergesTermsKeyedOnTextFirstFileFirstOrLastWithReplace()
        {
            string dir = ToolRunner.TempDir();
            string a = Path.Combine(dir, "a.iocterms"), b = Path.Combine(dir, "b.iocterms");
            File.WriteAllText(a, "<ioctermlist xmlns=\"" + TermsNs + "\"><iocterm text=\"FileItem/FileName\" title=\"From A\" /></ioctermlist>");
            File.WriteAllText(b, "<ioctermlist xmlns=\"" + TermsNs + "\"><iocterm text=\"FileItem/FileName\" title=\"From B\" display-type=\"string\" />" +
                "<iocterm text=\"DnsEntryItem/Host\" title=\"Host\" /></ioctermlist>");
            string merged = Path.Combine(dir, "merged.iocterms"), replaced = Path.Combine(dir, "replaced.iocterms");

            string output;
            // Both inputs hold FileItem/FileName, so the merge keeps one entry for it plus
            // DnsEntryItem/Host, giving 2 terms.
            Assert.Equal(0, ToolRunner.Run(out output, "merge-terms", "-from:" + a, "-from:" + b, "-to:" + merged));
            Assert.Contains("Merged 2 terms to " + merged, output);
            IocTermList list = Xml.Deserialize<IocTermList>(merged);
            // Sorted on text; the first file keeps its title and only blank fields are filled.
            Assert.Equal("DnsEntryItem/Host", list.Terms[0].Text);
            Assert.Equal("From A", list.Terms[1].Title);
            Assert.Equal("string", list.Terms[1].DisplayType);

            // With -replace the later file wins for a shared text, so the FileName term's title
            // becomes "From B".
            ToolRunner.Run(out output, "merge-terms", "-from:" + a, "-from:" + b, "-to:" + replaced, "-replace");
            Assert.Equal("From B", Xml.Deserialize<IocTermList>(replaced).Terms[1].Title);
        }
    }
}
