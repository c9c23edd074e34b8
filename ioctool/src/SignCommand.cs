/*
 * Adds XML digital signatures to one IOC file or to every matching file in a directory.
 * InnerExecute checks that exactly one source is given, then calls SignIocFile per file.
 * SignIocFile chooses the signing key, builds data objects with a creation timestamp and optional
 * name=value properties, and hands everything to XmlDigitalSignatureProcessor.SignXml. Each
 * returned signature element is then summarized by DescribeSignature, which uses the shared hex
 * field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.IO;


namespace Quarizo
{
    [CommandLine.Command("sign", Usage="Signs an ioc file using a certificate with a private key")]
    public class SignCommand : CommandLine.CommandLineCommandBase
    {
        /// <summary>
        /// Each format is filled in with the prefix bound to the XML-DSig namespace in
        /// DescribeSignature.
        /// </summary>
        const string ReferenceXPathFormat = "//{0}:Reference/@URI";
        const string ReferenceDigestXPathFormat = "//{0}:Reference/{0}:DigestValue";
        const string ReferenceDigestMethodXPathFormat = "//{0}:Reference/{0}:DigestMethod/@Algorithm";

        [CommandLine.FileParameter("ioc", MustExist=true, Usage="Path to an ioc XML file")]
        public string IocPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("iocdir", Usage="Directory containing multiple .ioc files to sign")]
        public string IocDir
        {
            get;
            set;
        }

        [CommandLine.FileParameter("out", IsRequired=false, Usage="The signed ioc XML file to create")]
        public string OutPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("outdir", Usage="Directory for signed .ioc files")]
        public string OutDir
        {
            get;
            set;
        }

        [CommandLine.Parameter("signediocext", AdvancedUsage="Extension for signed .ioc files", DefaultValue=".signed.ioc")]
        public string SignedIocExtension
        {
            get;
            set;
        }

        [CommandLine.Parameter("iocpattern", AdvancedUsage="Pattern for ioc files", DefaultValue= "*.ioc")]
        public string IocPattern
        {
            get;
            set;
        }

        [CommandLine.Parameter("recurse", AdvancedUsage="Recurse subdirectories when scanning for .ioc files")]
        public bool RecurseSubDirectories
        {
            get;
            set;
        }

        [CommandLine.FileParameter("cert", MustExist=true, IsRequired=false, Usage="Path to an X509 certificate file containing the public key to include in the signature")]
        public string CertPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("prop", AdvancedUsage="Specifies a name=value property to embed in the signature", AllowMultiple=true)]
        public string[] SignatureProperties
        {
            get;
            set;
        }

        [CommandLine.Parameter("select", AdvancedUsage="XPath selecting elements to sign", DefaultValue="//mioc:ioc", IsRequired=false)]
        public string ElementsXPath
        {
            get;
            set;
        }

        [CommandLine.Parameter("selectprefix", AdvancedUsage="Prefix for element XPath", DefaultValue="mioc", IsRequired=false)]
        public string ElementsXPathPrefix
        {
            get;
            set;
        }

        [CommandLine.Parameter("selectns", AdvancedUsage="Namespace for element XPath", DefaultValue="http://schemas.quarizo.com/2010/ioc", IsRequired = false)]
        public string ElementsXPathNamespace
        {
            get;
            set;
        }

        [CommandLine.Parameter("idattr", AdvancedUsage = "Local name of ID attribute", DefaultValue = "id", IsRequired = false)]
        public string IdAttribute
        {
            get;
            set;
        }

        [CommandLine.Parameter("idattrns", AdvancedUsage = "Namespace of ID attribute", DefaultValue = "", IsRequired = false)]
        public string IdAttributeNamespace
        {
            get;
            set;
        }

        [CommandLine.Parameter("pass", IsRequired=false)]
        public string KeyPassword
        {
            get;
            set;
        }

        /// <summary>
        /// The element is built in its own throwaway document, and the DataObject is given no id,
        /// MIME type or encoding. Name must be a valid XML element name, or CreateElement throws.
        /// </summary>
        public static DataObject CreateDataObject(string name, string value) 
        { 
            XmlDocument doc = new XmlDocument(); 
            XmlElement elem = doc.CreateElement(name); 
            elem.InnerText = value;
            return new DataObject(null, null, null, elem);
        }
        protected virtual string DescribeSignature(XmlElement xe)
        {
            XmlNamespaceManager ns = new XmlNamespaceManager(xe.OwnerDocument.NameTable);
            // A fresh namespace manager has no binding for the XML-DSig namespace, so the loop
            // adds the "xmldsig" prefix once and then exits with it.
            string prefix = ns.LookupPrefix(SignedXml.XmlDsigNamespaceUrl);
            while (prefix == null)
            {
                ns.AddNamespace("xmldsig", SignedXml.XmlDsigNamespaceUrl);
                prefix = ns.LookupPrefix(SignedXml.XmlDsigNamespaceUrl);
            }
            
            // These paths begin with "//", so they search the whole document that owns xe, and
            // each returns the first match.
            var referenceUriNode = xe.SelectSingleNode(string.Format(ReferenceXPathFormat, prefix), ns);
            var referenceDigestNode = xe.SelectSingleNode(string.Format(ReferenceDigestXPathFormat, prefix), ns);
            var referenceMethodNode = xe.SelectSingleNode(string.Format(ReferenceDigestMethodXPathFormat, prefix), ns);

            // With all three parts found, the result reads "<reference URI> <hash method>:<digest
            // in hex>". The method name is taken from the digest algorithm URI around its "#", and
            // the base64 digest is decoded to bytes and re-encoded as hex.
            if (referenceUriNode != null
                && referenceDigestNode != null
                && referenceMethodNode != null)
            {
                string hashMethodValue = referenceMethodNode.Value;
                var hashMethodName = StringUtils.Between(hashMethodValue, "#", null);

                var hashMethodDigestBytes = Convert.FromBase64String(referenceDigestNode.InnerText);
                var hashMethodDigestHex = hex.GetHex(hashMethodDigestBytes, 0, hashMethodDigestBytes.Length);
                return string.Format("{0} {1}:{2}", referenceUriNode.Value, hashMethodName, hashMethodDigestHex);
            }
            // Falls back to the URI alone when the digest parts are absent, and returns null when
            // there is no reference at all.
            if (referenceUriNode != null)
            {
                return referenceUriNode.Value;
            }
            return null;
        }


        public virtual void SignIocFile(string iocpath, string outpath)
        {
            if (string.IsNullOrEmpty(outpath))
                outpath = Path.ChangeExtension(iocpath, SignedIocExtension);

            AsymmetricAlgorithm asymmetricAlgoProvider = null;
            KeyInfo keyInfo = null;
            if (CertPath != null)
            {
                X509Certificate2 cert = null;
                if (KeyPassword != null)
                {
                    // A null password loads the certificate without one, while an empty password
                    // prompts on the console. The answer is stored back into KeyPassword, so every
                    // later file in a directory run reuses it without asking again.
                    if (KeyPassword == string.Empty)
                    {
                        KeyPassword = ConsoleUtils.ReadSecretInsecure(string.Format("Private Key Password for {0}: ", CertPath));
                    }
                    cert = new X509Certificate2(CertPath, KeyPassword);
                }
                else
                {
                    cert = new X509Certificate2(CertPath);
                }

                // The key info identifies the certificate only by issuer name and serial number;
                // the certificate itself is not embedded.
                keyInfo = new KeyInfo();
                KeyInfoX509Data kdata = new KeyInfoX509Data();
                kdata.AddIssuerSerial(cert.Issuer, cert.GetSerialNumberString());
                keyInfo.AddClause(kdata);

                // The key info is built before this check, but an exception here stops signing
                // before the key is used.
                if (!cert.HasPrivateKey)
                {
                    throw new ArgumentException("No private key found in " + CertPath);
                }
                asymmetricAlgoProvider = cert.PrivateKey;
                WriteLine(1, "Using certificate \"{0}\" [{1}]", cert.Issuer, cert.SerialNumber);

            }
            else
            {
                // Without a certificate, the RSA key comes from the persistent CSP container of
                // this name, and keyInfo stays null.
                asymmetricAlgoProvider = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = "XML_DSIG_RSA_KEY" });
            }
            
            List<DataObject> objectList = new List<DataObject>();
            // "s" is the sortable format with no time-zone marker, for example
            // 2020-01-02T03:04:05, even though the value is UTC.
            objectList.Add(CreateDataObject("Created", DateTime.UtcNow.ToString("s")));

            if (SignatureProperties != null)
            {
                foreach (var prop in SignatureProperties)
                {
                    string[] kvp = prop.Split('=');
                    // Each property needs at least one '='; "owner=team" gives an element named
                    // owner with the text team.
                    if (kvp.Length < 2)
                    {
                        throw new ArgumentException("Properties must be in the format \"name=value\"");
                    }
                    string name = kvp[0];
                    string value = kvp[1];
                    objectList.Add(CreateDataObject(name, value));
                }
            }
            
            XmlDigitalSignatureProcessor xdsp = new XmlDigitalSignatureProcessor();
            var signedItems = xdsp.SignXml(
                asymmetricAlgoProvider,
                keyInfo,
                iocpath,
                outpath,
                ElementsXPath,
                ElementsXPathPrefix,
                ElementsXPathNamespace,
                IdAttribute,
                IdAttributeNamespace,
                objectList.ToArray());

            int i = 0;
            // The loop counts the signed elements for the closing total. It prints each element's
            // XML only at verbosity 2 and a one-line description always.
            foreach (var signedItem in signedItems)
            {
                i++;

                WriteLine(2, "Added\n{0}\n", signedItem.InnerXml);
                WriteLine("Signed {0}", DescribeSignature(signedItem));
            }
            WriteLine(1, "{0} elements signed.", i);
        }

        /// <summary>
        /// Shared by DescribeSignature to turn digest bytes into hex text.
        /// </summary>
        Hex hex = new Hex(string.Empty);
        protected override void InnerExecute()
        {
            // Rejects the case where both the single-file and the directory options are set, or
            // neither is.
            if (!IsOnlyOneNotNullOrEmpty(IocPath, IocDir))
            {
                throw new CommandLine.CommandLineException("Specify path or directory for ioc files, not both") { Instance = this };
            }
            var iocPaths = new List<string>();

            if (!string.IsNullOrEmpty(IocPath))
            {
                // The single file goes straight to SignIocFile with OutPath, which may be null, so
                // the default extension rule applies.
                SignIocFile(IocPath, OutPath);
            }

            if (!string.IsNullOrEmpty(IocDir))
            {
                // GetFiles returns a snapshot taken before signing, so outputs written in this run
                // are not picked up again. With the default "*.ioc" pattern a later run does match
                // "a.signed.ioc" and would write "a.signed.signed.ioc".
                var dirFilePaths = System.IO.Directory.GetFiles(IocDir, IocPattern, RecurseSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
                iocPaths.AddRange(dirFilePaths);
            }

            foreach (var iocFilePath in iocPaths)
            {
                // With an output directory only the file name is kept, so with recurse, files of the
                // same name in different subdirectories map to the same output path.
                var newOutPath = string.IsNullOrEmpty(OutDir) ? null : System.IO.Path.Combine(OutDir, Path.ChangeExtension(Path.GetFileName(iocFilePath), SignedIocExtension));
                SignIocFile(iocFilePath, newOutPath);
            }
        }

        
    }
}
