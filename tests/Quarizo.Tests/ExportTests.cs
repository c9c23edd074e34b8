/*
 * Checks that the XSLT export command applies one stylesheet to each indicator in turn and writes
 * the results one after another to OutputStream. It also checks that a stylesheet path that can't
 * be loaded leaves the failure in Exception instead of throwing out of Run. The stylesheet is
 * written into a fresh temp folder, and its parameters are passed as a "name=value" string.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// The template matches a root ioc element and prints its id, the sep parameter and its
        /// short description, then a ';' with no line break. So "sep=:" turns indicator "one" into
        /// "one:First;".
        /// </summary>
        const string Xslt =
            "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:mioc=\"http://schemas.quarizo.com/2010/ioc\">" +
            "<xsl:output method=\"text\" /><xsl:param name=\"sep\" />" +
            "<xsl:template match=\"/mioc:ioc\"><xsl:value-of select=\"@id\" /><xsl:value-of select=\"$sep\" /><xsl:value-of select=\"mioc:short_description\" />;</xsl:template>" +
            "</xsl:stylesheet>";

        [Fact]
        public void WritesTheTransformOfEachIndicatorOrKeepsTheError()
        {
            string dir = ToolRunner.TempDir();
            string xslt = Path.Combine(dir, "export.xslt"), outPath = Path.Combine(dir, "out.txt");
            File.WriteAllText(xslt, Xslt);
            var iocs = new List<IndicatorOfCompromise>
            {
                new IndicatorOfCompromise { Id = "one", ShortDescription = "First" },
                new IndicatorOfCompromise { Id = "two", ShortDescription = "Second" },
            };

            var export = new XsltIndicatorOfCompromiseExportCommand
            {
                IocsToExport = iocs,
                XsltPath = xslt,
                XsltParameters = "sep=:",
                Settings = new NameValueCollection(),
            };
            using (var writer = new StreamWriter(outPath))
            {
                export.OutputStream = writer;
                export.CheckRequirements();
                export.Run();
            }
            Assert.Equal(true, export.Result);
            // The two transform outputs are appended in list order with nothing between them, so
            // each indicator is transformed as its own document.
            Assert.Equal("one:First;two:Second;", File.ReadAllText(outPath));

            // The same command object is reused with only the path changed, so the indicators and
            // parameters stay set. The test reaches the assertion below, so Run doesn't throw for
            // a missing stylesheet.
            export.XsltPath = Path.Combine(dir, "missing.xslt");
            using (var writer = new StreamWriter(Path.Combine(dir, "out2.txt")))
            {
                export.OutputStream = writer;
                export.Run();
            }
            Assert.NotNull(export.Exception);
        }
    }
}
