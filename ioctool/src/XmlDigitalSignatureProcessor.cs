using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Linq;

namespace Quarizo
{
    /// <summary>
    /// Signs chosen elements of an XML document and checks the signatures it contains. Each
    /// signature is appended under the document root and covers its element through an
    /// enveloped-signature transform.
    /// </summary>
    public class XmlDigitalSignatureProcessor
    {
        public const string XmlDsigNs = "http://www.w3.org/2000/09/xmldsig#";
        public const string KeyContainer_XmlDsigRsaKey = "XML_DSIG_RSA_KEY";
        public const string XmlNamespace = "http://www.w3.org/XML/1998/namespace";

        public XmlDigitalSignatureProcessor()
        {
            // The default format turns an id value into a same-document fragment reference, e.g.
            // id "abc" becomes the URI "#abc".
            IdFormat = @"#{0}";
        }

        /// <summary>
        /// Gets or sets the pattern according to which Id
        /// attribute values are interpreted.
        /// </summary>
        public string IdFormat { get; set; }

        /// <summary>
        /// Generates an IOC signature and returns the signed element.
        /// </summary>
        /// <param name="signingKey">key to sign the payload.</param>
        /// <param name="keyInfo">certificate associated with the key.</param>
        /// <param name="xe">XML element to sign.</param>
        /// <param name="idAttributeName">name of the attribute with the XML id.</param>
        /// <param name="idAttributeNamespace">namespace of the attribute with the XML id.</param>
        /// <param name="signatureDataObjects">data objects to sign along with the element.</param>
        /// <returns>the signed element.</returns>
        public virtual XmlElement SignXmlElement(AsymmetricAlgorithm signingKey, KeyInfo keyInfo, XmlElement xe,
                                                 string idAttributeName, string idAttributeNamespace, params DataObject[] signatureDataObjects)
        {
            // construct a signature
            SignedXml sx = new SignedXml(xe);
            sx.SigningKey = signingKey;
            sx.KeyInfo = keyInfo;
            foreach (DataObject dataObject in signatureDataObjects)
            {
                sx.AddObject(dataObject);
            }

            // add reference for xe
            Reference xsr = new Reference();

            // set URI
            string id = xe.GetAttribute(idAttributeName, idAttributeNamespace);
            // With no id attribute the reference URI is empty, which in XML-DSig refers to the
            // whole document holding the signature rather than to xe alone.
            if (string.IsNullOrEmpty(id))
            {
                xsr.Uri = string.Empty;
            }
            else
            {
                xsr.Uri = string.Format(IdFormat, id);
            }

            // add enveloped transform (to remove the signature from the content when validating)
            XmlDsigEnvelopedSignatureTransform xst = new XmlDsigEnvelopedSignatureTransform();
            // The enveloped transform leaves the signature element out of the digest, so inserting
            // the signature into the signed content afterwards does not change the digest it
            // protects.
            xsr.AddTransform(xst);


            // done with configuring the reference
            sx.AddReference(xsr);

            // finally, compute the signature and return the XML element
            sx.ComputeSignature();
            // Only the signature element is returned; the caller decides where it goes, and the
            // enveloped transform expects it to end up inside the signed content.
            return sx.GetXml();
        }

        /// <summary>
        /// Loads the XML document at the given path.
        /// </summary>
        /// <param name="path">path to XML document.</param>
        /// <param name="nodeNamespacePrefix">XML namespace prefix.</param>
        /// <param name="nodeNamespcaeUri">XML namespace URI.</param>
        /// <param name="xmlns">namespaces for the document.</param>
        /// <returns>the document.</returns>
        public virtual XmlDocument LoadXmlDocument(string path, string nodeNamespacePrefix, string nodeNamespcaeUri, out XmlNamespaceManager xmlns)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true; // preserve whitespace because otherwise everything throws signature verification failures
            // With no resolver, external DTDs and entities named in the file are not fetched while
            // loading.
            xmlDoc.XmlResolver = null;

            xmlDoc.Load(path);

            xmlns = new XmlNamespaceManager(xmlDoc.NameTable);
            // The prefix is registered only when both prefix and URI are given; otherwise only the
            // built-in namespaces are known, and a prefixed XPath throws when evaluated.
            if (!string.IsNullOrEmpty(nodeNamespcaeUri) && !string.IsNullOrEmpty(nodeNamespacePrefix))
            {
                xmlns.AddNamespace(nodeNamespacePrefix, nodeNamespcaeUri);
            }
            return xmlDoc;
        }

        /// <summary>
        /// Signs all xml elements matching the configuration.
        /// </summary>
        /// <param name="signingKey">key to sign the payload.</param>
        /// <param name="keyInfo">certificate associated with the key.</param>
        /// <param name="path">path to the input file.</param>
        /// <param name="outpath">path to the output file.</param>
        /// <param name="nodeXPath">xpath to select xml elements for signing.</param>
        /// <param name="nodeNamespacePrefix">XML namespace prefix.</param>
        /// <param name="nodeNamespcaeUri">XML namespace URI.</param>
        /// <param name="idAttributeName">name of the attribute with the XML id.</param>
        /// <param name="idAttributeNamespace">namespace of the attribute with the XML id.</param>
        /// <param name="signatureDataObjects">data objects to sign along with the element.</param>
        /// <returns>enumeration of signature elements.</returns>
        public virtual IEnumerable<XmlElement> SignXml(AsymmetricAlgorithm signingKey, KeyInfo keyInfo, string path, string outpath, string nodeXPath,
                                                       string nodeNamespacePrefix, string nodeNamespcaeUri,
                                                       string idAttributeName, string idAttributeNamespace, params DataObject[] signatureDataObjects)
        {
            XmlNamespaceManager xmlns = null;
            var xmlDoc = LoadXmlDocument(path, nodeNamespacePrefix, nodeNamespcaeUri, out xmlns);

            // This is an iterator: nothing is loaded, signed or saved until the result is
            // enumerated. Stopping the enumeration early means the output file is never written.
            // The elements are signed from the last to the first, so an element is signed after
            // the signatures of the elements it holds are in place, and the root, which each
            // signature is appended to, is signed last.
            XmlNodeList nodes = xmlDoc.SelectNodes(nodeXPath, xmlns);
            foreach (var node in nodes.Cast<XmlNode>().Reverse())
            {
                var selectedXe = node as XmlElement;
                var xd = node as XmlDocument;
                // An XPath such as "/" selects the document node itself; its root element is
                // signed instead.
                if (xd != null)
                {
                    selectedXe = xd.DocumentElement;
                }
                
                // A selected attribute or text node aborts the whole run, and no output is saved.
                if (selectedXe == null)
                {
                    throw new ArgumentException("XPath selected zero element nodes: " + nodeXPath);
                }
                var xmlDigitalSignature = SignXmlElement(signingKey, keyInfo, selectedXe, idAttributeName,
                                                         idAttributeNamespace, signatureDataObjects);
                // append to the document root
                xmlDoc.DocumentElement.AppendChild(xmlDoc.ImportNode(xmlDigitalSignature, true));
                yield return xmlDigitalSignature;
            }

            // Saved only after every selected element has been signed and yielded.
            xmlDoc.Save(outpath);
        }

        /// <summary>
        /// Enumerate the signatures in the given document.
        /// </summary>
        /// <param name="path">path to document.</param>
        /// <returns>signatures in the document.</returns>
        public virtual IEnumerable<SignedXml> EnumXmlSignatures(string path)
        {
            XmlNamespaceManager xmlns = null;
            var xmlDoc = LoadXmlDocument(path, null, null, out xmlns);
            // One SignedXml is reused and reloaded with each Signature element, so a yielded
            // object is valid only until the enumeration moves on.
            SignedXml sx = new SignedXml(xmlDoc);
            // Matches on the qualified name, so a prefixed element such as "ds:Signature" is not
            // found.
            foreach (var node in xmlDoc.GetElementsByTagName("Signature"))
            {
                sx.LoadXml(node as XmlElement);
                yield return sx;
            }
        }

        /// <summary>
        /// Verifies signed portions of an IOC document.
        /// </summary>
        /// <param name="path">path to the IOC document.</param>
        /// <param name="cert">trusted certificate.</param>
        /// <param name="id">id of the verified element if verification succeeds.</param>
        /// <returns>true if the document has one or more verified signatures.</returns>
        public virtual bool VerifySignedIoc(string path, X509Certificate2 cert, out string id)
        {
            // id is updated before each check, so after a failure it holds the reference URI of
            // the failing signature. With the default IdFormat it keeps the leading "#".
            id = null;
            int verifyCount = 0;
            foreach (var sx in EnumXmlSignatures(path))
            {
                verifyCount++;
                var reference = sx.SignedInfo.References[0] as Reference;
                if (reference != null)
                {
                    id = reference.Uri;
                }

                // Passing true checks the signature against the certificate's public key only. The
                // certificate chain is not built or validated.
                bool verifySuccess = sx.CheckSignature(cert, true);
                if (!verifySuccess)
                {
                    // One failed signature fails the whole document.
                    return false;
                }
            }
            // A document without any Signature element returns false.
            return verifyCount > 0;
        }
    }
}
