/*
 * Runs XSLT transforms between readers, files and writers, and wraps XML serialization with a
 * transform on the way in or out. XmlDeserialize transforms the source file into a temporary file
 * and deserializes from it, while XmlSerialize serializes to a temporary file and transforms that
 * into the destination. The Transform overloads narrow step by step, from file paths to a reader
 * with a destination path to a reader with a TextWriter, where the stylesheet is loaded and run.
 * The static KeepTemporaryFiles switch, shared by all callers, decides where temporary files go
 * and whether they are wiped afterward.
 */
namespace Quarizo
{
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.Xsl;
    
    public class Xsl
    {
        public static bool KeepTemporaryFiles = false;

        private static string GetTempPath(string basepath)
        {
            if (!KeepTemporaryFiles)
            {
                // GetTempFileName creates an empty file in the system temp folder and returns its
                // name, and later steps write into that file.
                return Path.GetTempFileName();
            }
            else
            {
                string directory = Path.GetDirectoryName(basepath);
                string filename = Path.GetFileName(basepath);
                // Example: basepath "out\data.xml" gives "data.tmp.xml"; if that file exists,
                // MakeDistinguishedPath returns "out\data.tmp[01].xml", then [02], and so on.
                string temp = Path.ChangeExtension(filename, "tmp" + Path.GetExtension(filename));
                string path = PathUtils.MakeDistinguishedPath(directory, temp);
                return path;
            }
        }

        public static object XmlDeserialize(
            string xsltBeforeRead, string path, Type type)
        {
            var tempPath = GetTempPath(path);
            Xsl.Transform(xsltBeforeRead, path, tempPath, null);
            var obj = Xml.Deserialize(tempPath, type);
            if (!KeepTemporaryFiles)
            {
                // SecurishDelete overwrites the temporary file with zeros before deleting it.
                FileUtils.SecurishDelete(tempPath);
            }
            return obj;
        }

        public static void XmlSerialize(
            string xsltAfterWrite, string path, object objToSerialize, string setParameter)
        {
            var tempPath = GetTempPath(path);
            Xml.Serialize(tempPath, objToSerialize);
            Xsl.Transform(xsltAfterWrite, tempPath, path, setParameter);
            if (!KeepTemporaryFiles)
            {
                FileUtils.SecurishDelete(tempPath);
            }
        }

        public static void Transform(
            string xslPath, XmlReader reader, TextWriter writer, string setParameter)
        {
            Transform(xslPath, reader, writer, setParameter, false);
        }

        public static void Transform(
            string xslPath, XmlReader reader, TextWriter writer, string setParameter, bool enableScripting)
        {
            try
            {
                // Convert relative path to something applicable.
                if (!File.Exists(xslPath) && !Path.IsPathRooted(xslPath))
                {
                    // A relative stylesheet path that is not found from the current directory is
                    // looked up under the application directory instead.
                    xslPath = Path.Combine(AssemblyUtils.GetApplicationDir(), xslPath);
                }

                // Passing true compiles the stylesheet with debug information enabled.
                var xslt = new XslCompiledTransform(true);
                XsltArgumentList argList = null;

                if (!string.IsNullOrEmpty(setParameter))
                {
                    argList = new XsltArgumentList();
                    string key, ns, value;
                    // setParameter supplies exactly one stylesheet parameter, which
                    // ParseNameValueWithNamespace splits into name, namespace and value.
                    StringUtils.ParseNameValueWithNamespace(setParameter, out key, out ns, out value);
                    argList.AddParam(key, ns, value);
                }

                if (enableScripting)
                {
                    // Enables both the document() function and embedded script blocks in the
                    // stylesheet; otherwise the default settings apply.
                    var xsltSettings = new XsltSettings(true, true);
                    xslt.Load(xslPath, xsltSettings, null);
                }
                else
                {
                    xslt.Load(xslPath);
                }

                xslt.Transform(reader, argList, writer);
            }
            catch (Exception ex)
            {
                // Any failure, including a missing stylesheet or a bad parameter string, is
                // rethrown as ApplicationException naming the source, the stylesheet and the
                // writer, with the original exception kept as the inner exception.
                throw new ApplicationException(string.Format(
                    "Transforming \"{0}\" using \"{1}\" to \"{2}\".",
                    reader.BaseURI, xslPath, writer), ex);
            }
        }

        public static void Transform(
            string xslPath, XmlReader reader, string destPath, string setParameter)
        {
            Transform(xslPath, reader, destPath, setParameter, false);
        }

        public static void Transform(
            string xslPath, XmlReader reader, string destPath, string setParameter, bool enableScripting)
        {
            if (destPath == null)
            {
                // A null destination sends the output to the console.
                Transform(xslPath, reader, Console.Out, setParameter, enableScripting);
                return;
            }

            if (System.IO.File.Exists(destPath))
            {
                System.IO.File.Delete(destPath);
            }

            using (var writer = new StreamWriter(Compression.OpenWrite(destPath)))
            {
                Transform(xslPath, reader, writer, setParameter, enableScripting);
            }
        }

        public static void Transform(string xslPath, string sourcePath, string destPath, string setParameter)
        {
            Transform(xslPath, sourcePath, destPath, setParameter, false);
        }

        public static void Transform(
           string xslPath, string sourcePath, string destPath, string setParameter, bool enableScripting)
        {
            var settings = new XmlReaderSettings();
            // The reader opened here is disposed once the transform returns or throws.
            using (var reader = System.Xml.XmlReader.Create(sourcePath, settings))
            {
                Transform(xslPath, reader, destPath, setParameter, enableScripting);
            }
       }
    }
}
