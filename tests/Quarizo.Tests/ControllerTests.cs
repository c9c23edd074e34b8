/*
 * Runs ioctool's networked commands against a ControllerStandIn process: ver, upload, compare,
 * getfeed, exportfeed and convert. Each test starts its own process and disposes it at the end of
 * its using block. WriteIoc writes small indicator files with fresh Guid ids and a chosen
 * last-modified time. These are uploaded through the tool, or in the old-version test posted
 * directly to the feed with WebClient. Within a test, later commands see what earlier ones stored,
 * so the order of the Run calls matters. Assertions match fragments of the printed output and the
 * exit code.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace Quarizo.Tests
{
    /// <summary>
    /// ioctool's networked commands against the controller stand-in, each test on a fresh one.
    /// </summary>
    public class ControllerTests
    {
        /// <summary>
        /// These switches carry the credentials that ControllerStandIn is started with.
        /// </summary>
        const string Login = "-user:" + ControllerStandIn.User;
        const string Password = "-pass:" + ControllerStandIn.Pass;

        /// <summary>
        /// Writes &lt;id&gt;.ioc with the given id and last-modified value and returns the id, so
        /// one call both creates the file and names it. Calling it again with the same id
        /// overwrites the file.
        /// </summary>
        static string WriteIoc(string dir, string id, string lastModified)
        {
            File.WriteAllText(Path.Combine(dir, id + ".ioc"), string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><ioc xmlns=\"http://schemas.quarizo.com/2010/ioc\" id=\"{0}\" last-modified=\"{1}\"><short_description>Indicator {0}</short_description><definition/></ioc>",
                id, lastModified));
            return id;
        }

        /// <summary>
        /// A folder of two new indicators, uploaded to the controller.
        /// </summary>
        static string[] UploadTwo(ControllerStandIn controller, string dir)
        {
            // Fresh Guid ids keep these from matching anything stored earlier; both share one
            // last-modified time.
            string[] ids = { WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z"), WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z") };
            string output;
            // The exit code is not checked here; the "2 read:  2 new" line shows that both were
            // stored.
            ToolRunner.Run(out output, "upload", "-controller:" + controller.Url, Login, Password, "-iocdir:" + dir);
            Assert.Contains("2 read:  2 new", output);
            return ids;
        }

        [Fact]
        public void VerReportsTheControllerVersion()
        {
            using (var controller = new ControllerStandIn())
            {
                string output;
                Assert.Equal(0, ToolRunner.Run(out output, "ver", "-controller:" + controller.Url, Login, Password));
                Assert.Contains(controller.Url + " [1.6.0.0]", output);
            }
        }

        [Fact]
        public void UploadStoresNewOnesThenHandlesCollisions()
        {
            using (var controller = new ControllerStandIn())
            {
                string dir = ToolRunner.TempDir();
                string older = WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z");
                string newer = WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z");
                // This argument list is shared by the four upload runs below, and each run adds
                // its own switches.
                string[] upload = { "upload", "-controller:" + controller.Url, Login, Password, "-iocdir:" + dir, "-verbosity:1" };
                string output;

                // -label with -label-format:Imported labels the upload, and the output shows the
                // label 'Imported' after its path in the feed.
                Assert.Equal(0, ToolRunner.Run(out output, upload.Concat(new[] { "-label", "-label-format:Imported" }).ToArray()));
                Assert.Contains("2 read:  2 new, 0 collisions", output);
                Assert.Contains("indicators/all/1/ 'Imported'", output);

                // No extra switches: both ids are already stored, so both are collisions, and
                // without -replace both are skipped.
                ToolRunner.Run(out output, upload);
                Assert.Contains("2 read:  0 new, 2 collisions (0 instances replaced / 0 instances ignored due to date / 2 instances skipped), 0 failed", output);

                // Rewriting newer with a later last-modified time makes it the only local file
                // dated after its stored copy.
                WriteIoc(dir, newer, "2021-01-01T00:00:00Z");
                // With -replace, newer replaces its stored copy. Older has the same date as its
                // stored copy, so it is reported as "Not replacing" and counted as ignored due to
                // date. -label-collisions adds a label on the controller.
                ToolRunner.Run(out output, upload.Concat(new[] { "-replace", "-label-collisions" }).ToArray());
                Assert.Contains("Not replacing " + older, output);
                Assert.Contains("Labeled " + controller.Url, output);
                Assert.Contains("(1 instances replaced / 1 instances ignored due to date / 0 instances skipped), 0 failed", output);

                // The replaced one now has the local date, so neither is newer any more.
                ToolRunner.Run(out output, upload.Concat(new[] { "-replace" }).ToArray());
                // Both local and stored dates now match, so -replace replaces neither.
                Assert.Contains("(0 instances replaced / 2 instances ignored due to date", output);
            }
        }

        [Fact]
        public void CompareReportsCollisionsForUploadedIds()
        {
            using (var controller = new ControllerStandIn())
            {
                // The stored copies come from a separate folder; the compared folder holds one of
                // those ids plus one fresh id.
                string[] ids = UploadTwo(controller, ToolRunner.TempDir());
                string dir = ToolRunner.TempDir();
                WriteIoc(dir, ids[0], "2020-01-01T00:00:00Z");
                string local = WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z");

                string output;
                // compare reports each local id that already exists on the controller.
                Assert.Equal(0, ToolRunner.Run(out output, "compare", "-controller:" + controller.Url, Login, Password, "-iocdir:" + dir, "-verbosity:1"));
                Assert.Contains(ids[0] + " has 1 collisions", output);
                // The fresh id has no stored counterpart, so no line is printed for it.
                Assert.DoesNotContain(local + " has", output);
            }
        }

        [Fact]
        public void GetFeedListsEveryStoredIndicator()
        {
            using (var controller = new ControllerStandIn())
            {
                UploadTwo(controller, ToolRunner.TempDir());
                string output;
                // The feed lists both uploaded indicators, and the "[2/2]" line shows the second
                // entry's URL as the feed URL followed by 2/.
                Assert.Equal(0, ToolRunner.Run(out output, "getfeed", "-feeduri:" + controller.FeedUrl, Login, Password, "-verbosity:1"));
                Assert.Contains("Found 2 entries", output);
                Assert.Contains("[2/2] " + controller.FeedUrl + "2/", output);
                Assert.Contains("Downloaded 2 entries (0 failed, 0 skipped)", output);

                // A switch's value may also follow as the next argument, colons and all.
                Assert.Equal(0, ToolRunner.Run(out output, "getfeed", "-feeduri", controller.FeedUrl, Login, Password, "-verbosity:1"));
                // The result is the same when the value is given as a separate argument.
                Assert.Contains("Found 2 entries", output);
            }
        }

        [Fact]
        public void GetFeedReadsTheFeedOverHttps()
        {
            using (var controller = new ControllerStandIn(https: true))
            {
                UploadTwo(controller, ToolRunner.TempDir());
                string output;
                // Built from HttpsPort, because Url holds only the plain HTTP address.
                string feed = "https://localhost:" + controller.HttpsPort + "/workspaces/1/indicators/all/";
                Assert.Equal(0, ToolRunner.Run(out output, "getfeed", "-feeduri:" + feed, Login, Password, "-verbosity:1"));
                Assert.Contains("Found 2 entries", output);
            }
        }

        [Fact]
        public void ExportFeedTransformsEveryEntry()
        {
            using (var controller = new ControllerStandIn())
            {
                string[] ids = UploadTwo(controller, ToolRunner.TempDir());
                string dir = ToolRunner.TempDir();
                string xslt = Path.Combine(dir, "uid.xslt");
                // The stylesheet writes the uid of each /resource entry followed by a semicolon,
                // so the output file is a list of ids.
                File.WriteAllText(xslt, "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:output method=\"text\"/>"
                    + "<xsl:template match=\"/resource\"><xsl:value-of select=\"uid\"/>;</xsl:template></xsl:stylesheet>");
                string csv = Path.Combine(dir, "out.csv");

                string output;
                Assert.Equal(0, ToolRunner.Run(out output, "exportfeed", "-feeduri:" + controller.FeedUrl, Login, Password, "-xslt:" + xslt, "-out:" + csv));
                // Both sides are sorted so feed order does not matter, and the trailing semicolon
                // is trimmed before splitting.
                Assert.Equal(ids.OrderBy(id => id), File.ReadAllText(csv).TrimEnd(';').Split(';').OrderBy(id => id));
            }
        }

        [Fact]
        public void ConvertFeedWritesOneIocPerEntry()
        {
            using (var controller = new ControllerStandIn())
            {
                string dir = ToolRunner.TempDir();
                string[] ids = { WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z"), WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z") };
                // The first one gets a description and an item, which the default stylesheet keeps.
                string first = Path.Combine(dir, ids[0] + ".ioc");
                // Only the first file gets a description and a definition with one FileName item;
                // the second keeps its empty definition.
                File.WriteAllText(first, File.ReadAllText(first).Replace("<definition/>",
                    "<description>Dropper seen in March</description><definition><Indicator operator=\"OR\" id=\"ind1\"><IndicatorItem id=\"item1\" condition=\"is\">" +
                    "<Context document=\"FileItem\" search=\"FileItem/FileName\" type=\"mir\" /><Content type=\"string\">evil.exe</Content></IndicatorItem></Indicator></definition>"));
                string outDir = ToolRunner.TempDir();

                string output;
                ToolRunner.Run(out output, "upload", "-controller:" + controller.Url, Login, Password, "-iocdir:" + dir);
                Assert.Contains("2 read:  2 new", output);
                // With no -xslt, convert writes one file per feed entry into -outdir, named after
                // the id.
                Assert.Equal(0, ToolRunner.Run(out output, "convert", "-feeduri:" + controller.FeedUrl, Login, Password, "-outdir:" + outDir));
                Assert.Equal(ids.Select(id => id + ".ioc").OrderBy(f => f), Directory.GetFiles(outDir).Select(Path.GetFileName).OrderBy(f => f));
                string written = File.ReadAllText(Path.Combine(outDir, ids[0] + ".ioc"));
                Assert.Contains("id=\"" + ids[0] + "\"", written);
                Assert.Contains("<description>Dropper seen in March</description>", written);
                // The item's content survives both the upload and the conversion.
                Assert.Contains(">evil.exe</Content>", written);
            }
        }

        [Fact]
        public void WrongPasswordAndUnreachableControllerAreRefused()
        {
            string dir = ToolRunner.TempDir();
            WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z");
            string url;
            string output;
            using (var controller = new ControllerStandIn())
            {
                url = controller.Url;
                // A wrong password makes upload fail, and the message carries the controller's 401
                // reply.
                Assert.NotEqual(0, ToolRunner.Run(out output, "upload", "-controller:" + url, Login, "-pass:wrong", "-iocdir:" + dir));
                Assert.Contains("Error contacting " + url, output);
                Assert.Contains("(401) Unauthorized", output);
            }

            // The process has been disposed by now, so the same URL no longer answers and compare
            // fails too.
            Assert.NotEqual(0, ToolRunner.Run(out output, "compare", "-controller:" + url, Login, Password, "-iocdir:" + dir));
            Assert.Contains("Error contacting " + url, output);
        }

        [Fact]
        public void OldControllerIsRefusedByUploadAndListedByCompare()
        {
            using (var controller = new ControllerStandIn("1.3.0.0"))
            {
                string dir = ToolRunner.TempDir();
                string id = WriteIoc(dir, Guid.NewGuid().ToString(), "2020-01-01T00:00:00Z");
                string output;

                Assert.NotEqual(0, ToolRunner.Run(out output, "upload", "-controller:" + controller.Url, Login, Password, "-iocdir:" + dir));
                Assert.Contains("Controller does not meet minimum version requirement 1.3.19.11 (Reports 1.3.0.0)", output);

                // Below 1.5.6.0 compare reads the whole indicator list instead of searching, so it
                // finds both stored indicators and one collision.
                string other = Guid.NewGuid().ToString();
                using (var wc = new WebClient { Credentials = new NetworkCredential(ControllerStandIn.User, ControllerStandIn.Pass) })
                {
                    // Posted directly because upload refuses this controller. The second copy has
                    // its id changed, so two entries are stored and only one matches the local
                    // file.
                    wc.UploadString(controller.FeedUrl, File.ReadAllText(Path.Combine(dir, id + ".ioc")));
                    wc.UploadString(controller.FeedUrl, File.ReadAllText(Path.Combine(dir, id + ".ioc")).Replace(id, other));
                }
                Assert.Equal(0, ToolRunner.Run(out output, "compare", "-controller:" + controller.Url, Login, Password, "-iocdir:" + dir, "-verbosity:1"));
                Assert.Contains("Found 2 entries", output);
                // Only the first posted entry shares the local file's id.
                Assert.Contains(id + " has 1 collisions", output);

                // The feed is still found when the controller URL has no trailing slash.
                Assert.Equal(0, ToolRunner.Run(out output, "compare", "-controller:" + controller.Url.TrimEnd('/'), Login, Password, "-iocdir:" + dir, "-verbosity:1"));
                Assert.Contains("Found 2 entries", output);
            }
        }
    }
}
