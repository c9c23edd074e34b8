using System;
using System.Collections.Generic;
using static Quarizo.CommandLine;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Cryptography.X509Certificates;
using Quarizo.Commands;

namespace Quarizo
{
    /// <summary>
    /// Verifies a signed XML file against a public key, outputs whether the digital signature and 
    /// XML content match.
    /// </summary>
    [Quarizo.CommandLine.Command("verify", Usage = "Verify a signature using a certificate with a public key")]
    public class VerifySignatureCommand : CommandLineCommandBase
    {
        /// <summary>
        /// Gets or sets the path to a file to be verified.
        /// </summary>
        /// <value>The ioc path.</value>
        [Quarizo.CommandLine.FileParameter("ioc", Usage = "Path to a signed ioc XML file", MustExist = true)]
        public string IocPath { get; set; }

        /// <summary>
        /// Gets or sets the directory path for the files to be examined.
        /// </summary>
        /// <value>The IOC directory path</value>
        [Quarizo.CommandLine.Parameter("iocdir", Usage = "Directory of .ioc files to verify")]
        public string IocDir { get; set; }

        /// <summary>
        /// Gets or sets the IOC pattern.
        /// </summary>
        /// <value>The IOC pattern.</value>
        [Quarizo.CommandLine.Parameter("iocpattern", AdvancedUsage = "Pattern for ioc files", DefaultValue = "*.ioc")]
        public string IocPattern { get; set; }

        [Quarizo.CommandLine.Parameter("signediocext", AdvancedUsage = "Extension for signed .ioc files", DefaultValue = ".signed.ioc")]
        public string SignedIocExtension { get; set; }


        /// <summary>
        /// Gets or sets the recurse SUB directories.
        /// </summary>
        /// <value>The recurse SUB directories.</value>
        [Quarizo.CommandLine.Parameter("recurse", AdvancedUsage = "Recurse subdirectories when scanning for .ioc files")]
        public bool RecurseSubDirectories { get; set; }

        /// <summary>
        /// Gets or sets the cert path.
        /// </summary>
        /// <value>The cert path.</value>
        [Quarizo.CommandLine.FileParameter("cert", Usage = "Path to an X509 certificate used to verify signed XML", IsRequired = false, MustExist = true)]
        public string CertPath { get; set; }


        public void VerifyIocSignature(string iocpath, X509Certificate2 cert)
        {
            WriteLine(1, "Checking Signatures in {0}", iocpath);
            string message;
            XmlDigitalSignatureProcessor processor = new XmlDigitalSignatureProcessor();
            bool result = processor.VerifySignedIoc(iocpath, cert, out message);
            if (result)
            {
                // Result is overwritten for each file; InnerExecute combines the results of a
                // directory run.
                Result = 0;
                WriteLine("Signature Ok. {0} [{1}]",message,  iocpath);
            }
            else
            {
                Result = 1;
                WriteError("Signature FAILED. {0} [{1}]",message, iocpath);
            }
        }

        /// <summary>
        /// The standard entry point, to be overridden in deriving classes.
        /// </summary>
        protected override void InnerExecute()
        {
            if (!IsOnlyOneNotNullOrEmpty(IocPath, IocDir))
            {
                throw new CommandLineException("Specify path or directory for ioc files, not both") { Instance = this };
            }

            // Create a list of the IOC files to be signed.
            List<string> iocPaths = new List<string>();
            // A non-empty IocDir takes precedence. Files found by the pattern are verified only
            // when they end with the signed ioc extension.
            if (!String.IsNullOrEmpty(IocDir))
            {
                // get a list of all iocs we are going to check
                string[] paths = Directory.GetFiles(IocDir, IocPattern, RecurseSubDirectories ? SearchOption.AllDirectories
                    : SearchOption.TopDirectoryOnly);
                foreach (string path in paths)
                {
                    if (String.IsNullOrEmpty(SignedIocExtension) || path.EndsWith(SignedIocExtension, StringComparison.OrdinalIgnoreCase))
                    {
                        iocPaths.Add(path);
                    }
                }
            }
            else
            {
                iocPaths.Add(IocPath);
            }

            // Stays null when no certificate path is given, and null is then passed to
            // VerifySignedIoc as is.
            X509Certificate2 signingCert = null;
            if (CertPath != null)
            {
                // Loads the certificate from the file. An unreadable or invalid file throws here,
                // before any signature is checked.
                signingCert = new X509Certificate2(this.CertPath);
                WriteLine("Loaded certificate \"{0}\" [{1}] {2}", signingCert.Issuer, signingCert.SerialNumber,
                    signingCert.FriendlyName
                    );
            }


            // verify the indicators are signed
            int overall = 0;
            foreach (string iocUri in iocPaths)
            {
                VerifyIocSignature(iocUri, signingCert);
                if (GetResultAsInt() != 0)
                {
                    overall = GetResultAsInt();
                }
            }
            Result = overall;
        }
    }
}
