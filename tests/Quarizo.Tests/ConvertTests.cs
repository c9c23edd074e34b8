/*
 * Runs the tool's convert command end to end against files written to temporary folders, then
 * reads the results back with IocReader or as XML. The inputs cover old-format resources,
 * encapsulated and plain ioc files, an iocdb with several items, and a downgrade of a folder into
 * one iocdb. Each output file is named by its indicator's id plus .ioc. Commands that need the
 * tool's schemas or base files run inside ToolFolder, which makes the tool's folder current until
 * disposed.
 */
using System.IO;
using System.Text;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    public class ConvertTests
    {
        /// <summary>
        /// Namespace used by the newer ioc inputs; the old-format resource and iocdb inputs carry
        /// no namespace.
        /// </summary>
        const string IocNs = "http://schemas.quarizo.com/2010/ioc";

        /// <summary>
        /// Old-format definition reused by several tests: one OR indicator with one item,
        /// FileItem/FileName is evil.exe, which the assertions look for by that search term and
        /// content.
        /// </summary>
        const string OldDefinition =
            "<definition><Indicator operator=\"OR\" id=\"e1\"><IndicatorItem id=\"f1\" condition=\"is\">" +
            "<Context document=\"FileItem\" search=\"FileItem/FileName\" type=\"mir\" /><Content type=\"string\">evil.exe</Content>" +
            "</IndicatorItem></Indicator></definition>";

        /// <summary>
        /// Parses a written file with IocReader; the using disposes the XmlReader so the file is
        /// not left open for later steps.
        /// </summary>
        static IndicatorOfCompromise ReadIoc(string path)
        {
            using (var reader = System.Xml.XmlReader.Create(path))
            {
                return new IocReader().ReadIndicatorFromIocResource(reader);
            }
        }

        [Fact]
        public void ConvertsOldFilesAndCopiesNewOnesFromADirectory()
        {
            string dir = ToolRunner.TempDir(), outDir = Path.Combine(ToolRunner.TempDir(), "out");
            // Old format: the name attribute becomes the short description, the uid child gives
            // the id and the output file name, and the description carries over, as the assertions
            // below check.
            File.WriteAllText(Path.Combine(dir, "old.ioc"),
                "<resource name=\"Old evil file\" author=\"tester\" created=\"2009-05-06T07:08:09Z\" updated=\"2010-01-02T03:04:05Z\">" +
                "<uid>d0e1f2a3-1111-2222-3333-444455556666</uid><description>Old format</description>" + OldDefinition + "</resource>");
            // An ioc wrapped in a resource element here, and a bare ioc next; each is expected to
            // be written out under its own id.
            File.WriteAllText(Path.Combine(dir, "encap.ioc"),
                "<resource name=\"x\"><ioc xmlns=\"" + IocNs + "\" id=\"c0ffee00-0000-0000-0000-000000000002\"><definition /></ioc></resource>");
            File.WriteAllText(Path.Combine(dir, "plain.ioc"),
                "<ioc xmlns=\"" + IocNs + "\" id=\"beef0000-0000-0000-0000-000000000003\"><definition /></ioc>");

            string output;
            Assert.Equal(0, ToolRunner.Run(out output, "convert", "-iocdir:" + dir, "-outdir:" + outDir));
            // Three inputs give three writes, so every format counts as an indicator and none
            // fail.
            Assert.Contains("Wrote 3 indicators (0 failed) to \"" + outDir + "\"", output);
            Assert.Equal("c0ffee00-0000-0000-0000-000000000002", ReadIoc(Path.Combine(outDir, "c0ffee00-0000-0000-0000-000000000002.ioc")).Id);
            Assert.Equal("beef0000-0000-0000-0000-000000000003", ReadIoc(Path.Combine(outDir, "beef0000-0000-0000-0000-000000000003.ioc")).Id);

            string converted = Path.Combine(outDir, "d0e1f2a3-1111-2222-3333-444455556666.ioc");
            IndicatorOfCompromise ioc = ReadIoc(converted);
            Assert.Equal("d0e1f2a3-1111-2222-3333-444455556666", ioc.Id);
            Assert.Equal("Old evil file", ioc.ShortDescription);
            Assert.Equal("Old format", ioc.Description);
            Assert.Equal("FileItem/FileName", ioc.Definition[0].IndicatorItems[0].Context.SearchTerm);
            Assert.Equal("evil.exe", ioc.Definition[0].IndicatorItems[0].Content.Content);

            // The converted file goes through check from the tool's folder, where its schemas are;
            // the output at verbosity 1 must not contain "XML".
            using (new ToolFolder())
            {
                Assert.Equal(0, ToolRunner.Run(out output, "-nobanner", "check", "-ioc:" + converted, "-verbosity:1"));
            }
            Assert.DoesNotContain("XML", output);
        }

        [Fact]
        public void ConvertsEachSignatureItemOfAnIocDatabase()
        {
            string db = Path.Combine(ToolRunner.TempDir(), "iocdb.xml"), outDir = ToolRunner.TempDir();
            // The two items give their uid in two places, an attribute on the first and a child
            // element on the second, and only the first has a group.
            File.WriteAllText(db,
                "<IndicatorsOfCompromise version=\"1.3.3\"><SignatureList>" +
                "<SignatureItem uid=\"0a000000-0000-0000-0000-000000000001\" name=\"First\" updated=\"2010-01-02T03:04:05Z\">" + OldDefinition +
                "<GroupList><GroupItem>Malware</GroupItem></GroupList></SignatureItem>" +
                "<SignatureItem name=\"Second\"><uid>0b000000-0000-0000-0000-000000000002</uid>" + OldDefinition + "</SignatureItem>" +
                "</SignatureList></IndicatorsOfCompromise>");

            string output;
            Assert.Equal(0, ToolRunner.Run(out output, "convert", "-iocdb:" + db, "-outdir:" + outDir));
            Assert.Contains("Wrote 2 indicators (0 failed) to \"" + outDir + "\"", output);
            IndicatorOfCompromise first = ReadIoc(Path.Combine(outDir, "0a000000-0000-0000-0000-000000000001.ioc"));
            Assert.Equal("First", first.ShortDescription);
            // The GroupList/GroupItem entry becomes the link with rel group.
            Assert.Equal("Malware", first.Links["group"].Content);
            Assert.Equal("Second", ReadIoc(Path.Combine(outDir, "0b000000-0000-0000-0000-000000000002.ioc")).ShortDescription);
        }

        [Fact]
        public void DowngradesADirectoryToOneIocDatabase()
        {
            string dir = ToolRunner.TempDir(), db = Path.Combine(ToolRunner.TempDir(), "iocdb.xml");
            // One indicator with a group link, a matching item, and a nested AND indicator with no
            // items, which the downgrade must drop.
            File.WriteAllText(Path.Combine(dir, "a.ioc"),
                "<ioc xmlns=\"" + IocNs + "\" id=\"0a000000-0000-0000-0000-000000000001\" last-modified=\"2010-01-02T03:04:05Z\">" +
                "<short_description>First</short_description><links><link rel=\"group\">Malware</link></links><definition>" +
                "<Indicator operator=\"OR\" id=\"e1\"><IndicatorItem id=\"f1\" condition=\"is\"><Context document=\"FileItem\" search=\"FileItem/FileName\" type=\"mir\" />" +
                "<Content type=\"string\">evil.exe</Content></IndicatorItem><Indicator operator=\"AND\" id=\"empty\" /></Indicator></definition></ioc>");

            string output;
            using (new ToolFolder())
            {
                // base-iocdb.xml lives in the tool's folder, so the downgrade runs from there.
                Assert.Equal(0, ToolRunner.Run(out output, "convert", "-downgrade", "-iocdir:" + dir, "-iocdb:" + db));
            }
            Assert.Contains("Downgraded 1 indicators (0 failed) to \"" + db + "\"", output);

            var doc = new System.Xml.XmlDocument();
            // The iocdb is read as UTF-16 (Encoding.Unicode) before it is parsed.
            doc.LoadXml(File.ReadAllText(db, Encoding.Unicode));
            var item = (System.Xml.XmlElement)doc.SelectSingleNode("/IndicatorsOfCompromise/SignatureList/SignatureItem");
            Assert.Equal("0a000000-0000-0000-0000-000000000001", item.GetAttribute("uid"));
            Assert.Equal("First", item.GetAttribute("name"));
            // The ioc's group link goes back to GroupList/GroupItem, and the item content keeps
            // its place under definition.
            Assert.Equal("Malware", item.SelectSingleNode("GroupList/GroupItem").InnerText);
            Assert.Equal("evil.exe", item.SelectSingleNode("definition/Indicator/IndicatorItem/Content").InnerText);
            // The cleanup leaves out the indicator with no items.
            Assert.Null(item.SelectSingleNode("//Indicator[@id='empty']"));
        }

        [Fact]
        public void CountsAFileWithoutAGuidAsFailedAndNeedsAnInput()
        {
            string dir = ToolRunner.TempDir(), outDir = ToolRunner.TempDir();
            // A uid that is not a GUID makes old.ioc fail, while plain.ioc, even with no
            // definition element, still converts, so the summary shows one of each.
            File.WriteAllText(Path.Combine(dir, "old.ioc"), "<resource><uid>not-a-guid</uid>" + OldDefinition + "</resource>");
            File.WriteAllText(Path.Combine(dir, "plain.ioc"), "<ioc xmlns=\"" + IocNs + "\" id=\"beef0000-0000-0000-0000-000000000003\" />");

            string output;
            // The exit code is not checked here, only the summary line.
            ToolRunner.Run(out output, "convert", "-iocdir:" + dir, "-outdir:" + outDir);
            Assert.Contains("Wrote 1 indicators (1 failed)", output);

            // With no input option, convert exits with 1 and names the kinds of input it accepts.
            Assert.Equal(1, ToolRunner.Run(out output, "-nobanner", "convert"));
            Assert.Contains("Specify path, directory, or feed", output);
        }
    }
}
