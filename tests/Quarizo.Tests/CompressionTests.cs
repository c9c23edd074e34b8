/*
 * Round-trips text through the Compression facade. The first test zips bytes with
 * ZipCompressionProvider and reads them back from a MemoryStream that has no file name, so only
 * the header bytes can pick the format. It then checks the uncompressed size through a .zip path.
 * The second test writes through each extension over an older, longer file and reads back exactly
 * what was written.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Quarizo.Tests
{
    /// <summary>
    /// The Compression facade that reads and writes item lists and XML files by their extension
    /// or header bytes.
    /// </summary>
    public class CompressionTests
    {
        [Fact]
        public void ZipDataIsWrittenAsAnEntryAndFoundByItsHeader()
        {
            byte[] data = Encoding.UTF8.GetBytes(ApolloDataReaderTests.FileItemList);
            MemoryStream zip = new MemoryStream();
            new ZipCompressionProvider().Compress(zip, new MemoryStream(data));

            using (Stream input = Compression.OpenRead(new MemoryStream(zip.ToArray())))
            using (StreamReader reader = new StreamReader(input))
            {
                Assert.Equal(ApolloDataReaderTests.FileItemList, reader.ReadToEnd());
            }

            string path = Path.Combine(ToolRunner.TempDir(), "files.zip");
            File.WriteAllBytes(path, zip.ToArray());
            // The expected count is data.Length, the number of UTF-8 bytes, not the string's
            // character count.
            Assert.Equal(data.Length, Compression.GetUncompressedByteCount(path));
        }

        [Fact]
        public void WritingOverALargerFileLeavesNoOldBytes()
        {
            string dir = ToolRunner.TempDir();
            foreach (string name in new[] { "list.xml", "list.xml.gz", "list.zip" })
            {
                string path = Path.Combine(dir, name);
                // These 4096 zero bytes must not survive: if OpenWrite kept the old length, they
                // would remain after the new content and the comparison below would fail.
                File.WriteAllBytes(path, new byte[4096]);
                // Disposing the writer closes the stream, so all buffered and compressed output is
                // on disk before OpenRead opens the same path.
                using (StreamWriter writer = new StreamWriter(Compression.OpenWrite(path)))
                {
                    writer.Write("<list />");
                }
                using (StreamReader reader = new StreamReader(Compression.OpenRead(path)))
                {
                    Assert.Equal("<list />", reader.ReadToEnd());
                }
            }
        }
    }
}
