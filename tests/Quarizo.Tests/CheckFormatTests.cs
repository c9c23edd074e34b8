/*
 * Runs ioctool's checkformat command through ToolRunner on temporary folders of hand-written .ioc
 * files, then checks the exit code and the printed report. One test covers the three layouts the
 * command tells apart and its summary line. The other covers a file that does not parse and a call
 * with no folder.
 */
using System.IO;
using Xunit;

namespace Quarizo.Tests
{
    public class CheckFormatTests
    {
        [Fact]
        public void ReportsEachFormatAndTheSummary()
        {
            string dir = ToolRunner.TempDir();
            // An ioc element wrapped in a resource element is reported as encapsulated.
            File.WriteAllText(Path.Combine(dir, "encap.ioc"), "<resource><ioc xmlns=\"http://schemas.quarizo.com/2010/ioc\" id=\"a\"/></resource>");
            // A resource with a definition child and no ioc element is reported as the old format.
            File.WriteAllText(Path.Combine(dir, "old.ioc"), "<resource><definition/></resource>");
            File.WriteAllText(Path.Combine(dir, "plain.ioc"), "<ioc xmlns=\"http://schemas.quarizo.com/2010/ioc\" id=\"c\"/>");

            string output;
            int rc = ToolRunner.Run(out output, "checkformat", "-iocdir:" + dir);

            Assert.Equal(0, rc);
            Assert.Contains("encap.ioc => Encapsulated OpenIOC Format", output);
            Assert.Contains("old.ioc => Old IOC Format", output);
            Assert.Contains("plain.ioc => Unencapsulated OpenIOC Format", output);
            // All three are read and none fails; encap and old are the two outside the
            // unencapsulated layout.
            Assert.Contains("Checked 3 indicators (0 failed) and 2 were not Unencapsulated OpenIOC format", output);
        }

        [Fact]
        public void CountsAnUnreadableFileAsFailedAndNeedsAFolder()
        {
            string dir = ToolRunner.TempDir();
            // Truncated XML is counted as failed, not as checked.
            File.WriteAllText(Path.Combine(dir, "broken.ioc"), "<ioc");

            string output;
            ToolRunner.Run(out output, "checkformat", "-iocdir:" + dir);
            Assert.Contains("Checked 0 indicators (1 failed)", output);

            // Without -iocdir the command returns 1.
            Assert.Equal(1, ToolRunner.Run(out output, "-nobanner", "checkformat"));
            Assert.Contains("Must specify iocdir", output);
        }
    }
}
