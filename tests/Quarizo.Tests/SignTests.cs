/*
 * Drives the tool's sign and verify commands with a one-day self-signed certificate made in a
 * temporary folder by the openssl command line. Signing uses the pfx with its password. Verifying
 * uses only the public cer, so each verify checks the signature against the certificate alone. The
 * tests cover a single file, a file with an extra signed element, a folder, and files changed
 * after signing or never signed.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Quarizo.Tests
{
    public class SignTests
    {
        /// <summary>
        /// A minimal ioc with one id. The folder test makes a second one by replacing the first
        /// part of the id, and the failure tests change evil.exe to good.exe.
        /// </summary>
        const string Ioc =
            "<ioc xmlns=\"http://schemas.quarizo.com/2010/ioc\" id=\"a1b2c3d4-0000-0000-0000-000000000001\" last-modified=\"2020-01-02T03:04:05Z\">" +
            "<short_description>Evil file</short_description><definition><Indicator operator=\"OR\" id=\"b1\">" +
            "<IndicatorItem id=\"c1\" condition=\"is\"><Context document=\"FileItem\" search=\"FileItem/FileName\" type=\"mir\" />" +
            "<Content type=\"string\">evil.exe</Content></IndicatorItem></Indicator></definition></ioc>";

        static void OpenSsl(string dir, string args)
        {
            // Standard error is redirected so that a failure can show openssl's own message;
            // standard output is left alone.
            var start = new ProcessStartInfo("openssl", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
            using (Process p = Process.Start(start))
            {
                // Reading standard error to the end before WaitForExit keeps openssl from blocking
                // on a full pipe.
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                // The assertion message carries the command and openssl's error text.
                Assert.True(p.ExitCode == 0, "openssl " + args + ": " + error);
            }
        }

        /// <summary>
        /// A throw-away self-signed certificate: cert.pfx (with the private key, password "pw")
        /// and cert.cer (public part only).
        /// </summary>
        static void MakeCertificate(string dir)
        {
            // -nodes leaves key.pem unencrypted so the pkcs12 step can read it with no passphrase;
            // the serial is fixed at 1.
            OpenSsl(dir, "req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -subj /CN=ioctool-test -days 1 -set_serial 1");
            OpenSsl(dir, "pkcs12 -export -out cert.pfx -inkey key.pem -in cert.pem -passout pass:pw -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            OpenSsl(dir, "x509 -in cert.pem -outform der -out cert.cer");
        }

        [Fact]
        public void SignsAnIocThatThenVerifiesAndPassesTheSchemas()
        {
            string dir = ToolRunner.TempDir();
            MakeCertificate(dir);
            string ioc = Path.Combine(dir, "evil.ioc"), signed = Path.Combine(dir, "evil.signed.ioc");
            File.WriteAllText(ioc, Ioc);

            string output;
            Assert.Equal(0, ToolRunner.Run(out output, "sign", "-ioc:" + ioc, "-cert:" + Path.Combine(dir, "cert.pfx"), "-pass:pw", "-out:" + signed));
            // The sign output shows the ioc id followed by a sha256 value.
            Assert.Contains("Signed #a1b2c3d4-0000-0000-0000-000000000001 sha256:", output);

            // Verify is given only cert.cer, the public part.
            Assert.Equal(0, ToolRunner.Run(out output, "verify", "-ioc:" + signed, "-cert:" + Path.Combine(dir, "cert.cer")));
            Assert.Contains("Signature Ok. #a1b2c3d4-0000-0000-0000-000000000001", output);

            // The ioc together with an element inside it: both signatures hold.
            string both = Path.Combine(dir, "both.signed.ioc");
            Assert.Equal(0, ToolRunner.Run(out output, "sign", "-ioc:" + ioc, "-cert:" + Path.Combine(dir, "cert.pfx"), "-pass:pw", "-out:" + both, "-select://mioc:ioc | //mioc:Indicator"));
            Assert.Equal(0, ToolRunner.Run(out output, "verify", "-ioc:" + both, "-cert:" + Path.Combine(dir, "cert.cer")));

            using (new ToolFolder())
            {
                // The signed file must still pass check from the tool's folder: no "XML" in the
                // output, and one file checked with no unrecognized terms and no failures.
                Assert.Equal(0, ToolRunner.Run(out output, "-nobanner", "check", "-ioc:" + signed, "-verbosity:1"));
            }
            Assert.DoesNotContain("XML", output);
            Assert.Contains("1 checked, 0 have unrecognized terms, 0 failed", output);
        }

        [Fact]
        public void SignsAndVerifiesAFolder()
        {
            string dir = ToolRunner.TempDir(), iocs = Path.Combine(dir, "iocs");
            MakeCertificate(dir);
            Directory.CreateDirectory(iocs);
            File.WriteAllText(Path.Combine(iocs, "a.ioc"), Ioc);
            File.WriteAllText(Path.Combine(iocs, "b.ioc"), Ioc.Replace("a1b2c3d4", "b1b2c3d4"));
            string output;
            // With no -out, each file is signed to a name.signed.ioc beside it, as the check below
            // shows; the output goes into the assertion message.
            Assert.Equal(0, ToolRunner.Run(out output, "sign", "-iocdir:" + iocs, "-cert:" + Path.Combine(dir, "cert.pfx"), "-pass:pw"));
            Assert.True(File.Exists(Path.Combine(iocs, "a.signed.ioc")) && File.Exists(Path.Combine(iocs, "b.signed.ioc")), output);

            // The unsigned originals are left out; one changed file fails the whole folder.
            string cert = "-cert:" + Path.Combine(dir, "cert.cer");
            Assert.Equal(0, ToolRunner.Run(out output, "verify", "-iocdir:" + iocs, cert));
            string first = Path.Combine(iocs, "a.signed.ioc");
            // Changing text inside the signed content, not the signature, must make verifying the
            // folder return 1.
            File.WriteAllText(first, File.ReadAllText(first).Replace("evil.exe", "good.exe"));
            Assert.Equal(1, ToolRunner.Run(out output, "verify", "-iocdir:" + iocs, cert));
        }

        [Fact]
        public void FailsAChangedOrUnsignedFile()
        {
            string dir = ToolRunner.TempDir();
            MakeCertificate(dir);
            string ioc = Path.Combine(dir, "evil.ioc"), signed = Path.Combine(dir, "evil.signed.ioc");
            File.WriteAllText(ioc, Ioc);
            string output;
            // The result is not asserted here; the default output name matches signed, which the
            // next line reads and alters.
            ToolRunner.Run(out output, "sign", "-ioc:" + ioc, "-cert:" + Path.Combine(dir, "cert.pfx"), "-pass:pw");
            File.WriteAllText(signed, File.ReadAllText(signed).Replace("evil.exe", "good.exe"));

            Assert.Equal(1, ToolRunner.Run(out output, "verify", "-ioc:" + signed, "-cert:" + Path.Combine(dir, "cert.cer")));
            Assert.Contains("Signature FAILED. #a1b2c3d4-0000-0000-0000-000000000001", output);

            // The unsigned original also fails verification, with exit code 1.
            Assert.Equal(1, ToolRunner.Run(out output, "verify", "-ioc:" + ioc, "-cert:" + Path.Combine(dir, "cert.cer")));
            Assert.Contains("Signature FAILED.", output);
        }
    }
}
