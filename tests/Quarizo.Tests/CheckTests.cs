using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    public class CheckTests
    {
        const string IocNs = "http://schemas.quarizo.com/2010/ioc";

        /// <summary>
        /// An indicator as the model writes it: one item on a known term, one (nested) on an
        /// unknown term, with a parameter on the first.
        /// </summary>
        static IndicatorOfCompromise MakeIoc()
        {
            var known = new IocIndicator.IndicatorItem
            {
                UniqueIdentity = "item1",
                Condition = IocIndicator.IndicatorItem.IsCondition,
                Context = new IocIndicator.IndicatorItem.IndicatorItemContext("FileItem", "FileItem/FileName", "mir"),
                Content = new IocIndicator.IndicatorItem.IndicatorItemContent("string", "evil.exe"),
                Parameters = new List<IocTest.Parameter> { new IocTest.Parameter { Name = "score", Value = "10" } },
            };
            var unknown = new IocIndicator.IndicatorItem
            {
                UniqueIdentity = "item2",
                Condition = IocIndicator.IndicatorItem.ContainsCondition,
                Context = new IocIndicator.IndicatorItem.IndicatorItemContext("FileItem", "FileItem/NoSuchTerm", "mir"),
                Content = new IocIndicator.IndicatorItem.IndicatorItemContent("string", "x"),
            };
            var nested = new IocIndicator { Operator = IocIndicator.IocOperator.And, UniqueIdentity = "ind2", IndicatorItems = new List<IocIndicator.IndicatorItem> { unknown } };
            return new IndicatorOfCompromise
            {
                ShortDescription = "Evil file",
                Author = "tester",
                Links = new LinkList { new Link { Relationship = "grouping", Content = "tests" } },
                Definition = new List<IocIndicator>
                {
                    new IocIndicator
                    {
                        Operator = IocIndicator.IocOperator.Or,
                        UniqueIdentity = "ind1",
                        IndicatorItems = new List<IocIndicator.IndicatorItem> { known },
                        IocIndicators = new List<IocIndicator> { nested },
                    },
                },
            };
        }

        static string WriteTerms(string dir)
        {
            string terms = Path.Combine(dir, "terms.iocterms");
            File.WriteAllText(terms, "<ioctermlist xmlns=\"" + IocNs + "\"><iocterm text=\"FileItem/FileName\" display-type=\"string\" /></ioctermlist>");
            return terms;
        }

        [Fact]
        public void ValidatesAgainstTheSchemasAndListsUnrecognizedTerms()
        {
            string dir = ToolRunner.TempDir();
            string terms = WriteTerms(dir);
            string good = Path.Combine(dir, "good.ioc");
            Xml.Serialize(good, MakeIoc());
            // An element the schema does not allow, in a file whose terms are all known.
            string text = File.ReadAllText(good);
            string bad = Path.Combine(dir, "bad.ioc");
            File.WriteAllText(bad, text.Replace("<authored_by>", "<colour>red</colour><authored_by>")
                .Replace("FileItem/NoSuchTerm", "FileItem/FileName"));

            string output;
            int rc;
            using (new ToolFolder())
            {
                rc = ToolRunner.Run(out output, "-nobanner", "check", "-iocdir:" + dir, "-terms:" + terms, "-verbosity:1");
            }

            Assert.Equal(0, rc);
            Assert.Contains(bad + ": 1 XML errors, 0 XML warnings", output);
            Assert.Contains("invalid child element 'colour'", output);
            Assert.Single(Regex.Matches(output, "XML (Error|Warning)"));
            Assert.Contains(good + ": 1 unrecognized terms", output);
            Assert.Contains("  [item2] FileItem/NoSuchTerm", output);
            Assert.Contains("2 checked, 1 have unrecognized terms, 0 failed", output);
            Assert.Contains("WARNING: 1 Unrecognized Terms:", output);
        }

        [Fact]
        public void CountsAnUnreadableFileAsFailedWithOrWithoutSchemas()
        {
            string dir = ToolRunner.TempDir();
            Xml.Serialize(Path.Combine(dir, "good.ioc"), MakeIoc());
            File.WriteAllText(Path.Combine(dir, "broken.ioc"), "<ioc");

            string output;
            using (new ToolFolder())
            {
                Assert.Equal(1, ToolRunner.Run(out output, "-nobanner", "check", "-iocdir:" + dir));
                Assert.Contains("2 checked, 0 have unrecognized terms, 1 failed", output);

                Assert.Equal(1, ToolRunner.Run(out output, "-nobanner", "check", "-iocdir:" + dir, "-noschemas"));
                Assert.Contains("2 checked, 0 have unrecognized terms, 1 failed", output);

                ToolRunner.Run(out output, "-nobanner", "check");
                Assert.Contains("Specify iocdir or ioc.", output);
            }
        }
    }
}
