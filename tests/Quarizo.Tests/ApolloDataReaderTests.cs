/*
 * Tests ApolloDataReader on schema detection, on reading item and issue lists, and on reading
 * compressed files. A static constructor registers the item formats before any reader in the class
 * is made. The Detect and ReadAll helpers put an XmlReader on the root element and then call
 * DetectSchema or ReadItemList. The compression test writes the shared FileItemList text to a .gz
 * file and a .zip file in a temp directory, then reads both back through Compression.OpenRead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Quarizo.Apollo;
using Quarizo.Model;
using Xunit;

namespace Quarizo.Tests
{
    public class ApolloDataReaderTests
    {
        /// <summary>
        /// Holds two FileItem elements. The first has an Md5sum and size 193536; the second is
        /// hosts with size 824. The detection test and the compression test both use it.
        /// </summary>
        public const string FileItemList =
            "<itemList itemSchemaLocation=\"http://schemas.quarizo.com/2010/09/fileitem.xsd\" generator=\"w32files\" generatorVersion=\"1.0\">" +
            "<FileItem uid=\"a\"><Md5sum method=\"md5\">0123456789abcdef0123456789abcdef</Md5sum>" +
            "<FullPath>C:\\Windows\\notepad.exe</FullPath><FileName>notepad.exe</FileName><SizeInBytes>193536</SizeInBytes></FileItem>" +
            "<FileItem uid=\"b\"><FullPath>C:\\Windows\\system32\\drivers\\etc\\hosts</FullPath><FileName>hosts</FileName><SizeInBytes>824</SizeInBytes></FileItem>" +
            "</itemList>";

        /// <summary>
        /// This runs before the first instance of the class is made, so every reader built in these
        /// tests sees the FileItem format.
        /// </summary>
        static ApolloDataReaderTests()
        {
            // The reader builds its type maps once, from the formats known when it is first made.
            ReadItems.Program.RegisterItemFormats();
        }

        static ApolloDataReader Detect(string xml)
        {
            ApolloDataReader reader = new ApolloDataReader();
            XmlReader xr = XmlReader.Create(new StringReader(xml));
            // Puts the reader on the root element, so detection sees the root's name and
            // attributes.
            xr.MoveToContent();
            reader.DetectSchema(xr);
            return reader;
        }

        [Fact]
        public void TellsACurrentItemListFromALegacyOne()
        {
            ApolloDataReader current = Detect(FileItemList);
            Assert.False(current.IsLegacyItemList);
            Assert.True(current.IsItemList(true));
            Assert.Equal("http://schemas.quarizo.com/2010/09/fileitem.xsd", current.DetectedSchema.ItemSchemaLocation);
            Assert.Equal("w32files", current.DetectedSchema.Generator);
            Assert.Equal("itemList", current.DetectedSchema.ContainerName);
            Assert.Equal(new[] { typeof(FileItem) }, current.DetectedItemTypes);

            // The legacy form names its container after the item and carries auditor and version
            // attributes instead of itemSchemaLocation.
            string legacyXml = "<FileItemList auditor=\"w32files\" version=\"1.0\"><FileItem/></FileItemList>";
            ApolloDataReader legacy = Detect(legacyXml);
            Assert.Null(legacy.DetectedSchema);
            Assert.True(legacy.IsLegacyItemList);
            Assert.True(legacy.IsItemList(false));
            // A legacy list passes IsItemList only when the argument is false.
            Assert.False(legacy.IsItemList(true));
            // The stream overload returns null for a legacy list, because such a list has no
            // schema.
            Assert.Null(new ApolloDataReader().DetectItemSchema(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(legacyXml))));

            // With neither a schema nor both legacy attributes it is no item list; an unknown schema is refused.
            Assert.False(Detect("<FileItemList auditor=\"w32files\"/>").IsItemList(false));
            // An itemSchemaLocation with no registered format makes detection throw.
            Assert.Throws<ApplicationException>(() => Detect("<itemList itemSchemaLocation=\"http://example.invalid/none.xsd\"/>"));
        }

        [Fact]
        public void ReadsAnIssueListAndALegacyListWithoutASchema()
        {
            // An issue list is read with no item schema, and the number attribute "7" becomes the
            // long value 7.
            Issue issue = Assert.IsType<Issue>(Assert.Single(ReadAll(new ApolloDataReader(), "<IssueList><Issue number=\"7\" /></IssueList>")));
            Assert.Equal(7L, issue.Number);

            string legacyXml = "<FileItemList auditor=\"w32files\" version=\"1.0\"><FileItem><FileName>hosts</FileName></FileItem></FileItemList>";
            ApolloDataReader legacy = new ApolloDataReader();
            // A legacy list has no schema to name its item type, so the types are given per
            // container name.
            legacy.LegacyTypesByContainer = new Dictionary<string, Type[]> { { "FileItemList", new[] { typeof(FileItem) } } };
            Assert.Equal("hosts", Assert.IsType<FileItem>(Assert.Single(ReadAll(legacy, legacyXml))).FileName);
        }

        static List<object> ReadAll(ApolloDataReader reader, string xml)
        {
            XmlReader xr = XmlReader.Create(new StringReader(xml));
            xr.MoveToContent();
            // ToList reads every item while the StringReader is still open.
            return reader.ReadItemList(xr).Cast<object>().ToList();
        }

        [Fact]
        public void ASkippingListSkipsOnlyItemsOfUnknownType()
        {
            string xsi = "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"";
            IssueList list = new IssueList { SkipItemsOfUnknownType = true };
            // xsi:type names an unknown type, so that Issue is skipped and only the one numbered 2
            // is kept.
            list.ReadXml(XmlReader.Create(new StringReader("<IssueList " + xsi + "><Issue xsi:type=\"Nothing\" /><Issue number=\"2\" /></IssueList>")));
            Assert.Equal(2L, Assert.Single(list).Number);

            // A malformed number or an unknown level is not an unknown item type, so even a
            // skipping list must throw here instead of skipping.
            foreach (string bad in new[] { "number=\"two\"", "level=\"Nothing\"" })
            {
                IssueList skipping = new IssueList { SkipItemsOfUnknownType = true };
                // The read runs on a task so that a read which never returns fails the test after
                // 5000 ms instead of blocking it.
                var read = Task.Run(() => skipping.ReadXml(XmlReader.Create(new StringReader("<IssueList><Issue " + bad + " /></IssueList>"))));
                Assert.True(Task.WaitAny(new Task[] { read }, 5000) == 0, bad + " hangs");
                // Task.Exception is an AggregateException, and the reader's own exception is its
                // inner exception.
                Assert.IsType<InvalidOperationException>(read.Exception.InnerException);
            }
        }

        [Fact]
        public void ReadsGzipAndZipItemListsByTheirExtension()
        {
            string dir = ToolRunner.TempDir();
            string gz = Path.Combine(dir, "files.xml.gz");
            // Disposing the GZipStream writes the gzip trailer before the file is read back.
            using (Stream s = new GZipStream(File.Create(gz), CompressionMode.Compress))
                WriteList(s);
            string zip = Path.Combine(dir, "files.zip");
            using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
            {
                s.PutNextEntry(new ZipEntry("files.xml"));
                WriteList(s);
            }

            foreach (string path in new[] { gz, zip })
            {
                ApolloDataReader reader = new ApolloDataReader();
                // The path overload decompresses by the file's extension before it detects the
                // schema.
                Assert.Equal("w32files", reader.DetectItemSchema(path).Generator);
                List<FileItem> items;
                using (Stream input = Compression.OpenRead(path))
                using (XmlReader xr = XmlReader.Create(input))
                {
                    xr.MoveToContent();
                    items = reader.ReadItemList(xr).Cast<FileItem>().ToList();
                }
                Assert.Equal(new[] { "notepad.exe", "hosts" }, items.Select(i => i.FileName));
                // items[1] is the hosts item, whose size is 824.
                Assert.Equal(824L, items[1].SizeInBytes);
            }
        }

        static void WriteList(Stream s)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(FileItemList);
            s.Write(bytes, 0, bytes.Length);
        }
    }
}
