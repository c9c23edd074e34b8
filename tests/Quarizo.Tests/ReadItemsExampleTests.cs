/*
 * Runs the ReadItems example's Main on an item list file and checks what it prints: a schema
 * header line, then one line per item. Console output is redirected to a StringWriter and restored
 * in finally, so a throwing Main doesn't leave the test host's console captured.
 */
using System;
using System.IO;
using Xunit;

namespace Quarizo.Tests
{
    public class ReadItemsExampleTests
    {
        [Fact]
        public void PrintsTheSchemaAndEachItemOfAnItemList()
        {
            string path = Path.Combine(ToolRunner.TempDir(), "files.xml");
            // Reuses the item list fixture from ApolloDataReaderTests, which the assertions below
            // expect to hold two file items.
            File.WriteAllText(path, ApolloDataReaderTests.FileItemList);

            TextWriter oldOut = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            int rc;
            try
            {
                rc = ReadItems.Program.Main(new string[] { path });
            }
            finally
            {
                Console.SetOut(oldOut);
            }

            // RemoveEmptyEntries drops a trailing blank line, so three lines means the header plus
            // exactly two items.
            string[] lines = writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(0, rc);
            Assert.Equal(3, lines.Length);
            Assert.Equal("Schema: http://schemas.quarizo.com/2010/09/fileitem.xsd (generator:w32files generatorVersion:1.0 container:itemList)", lines[0]);
            Assert.StartsWith("(FileItem) ", lines[1]);
            // Strings are printed quoted, numbers bare and hashes in braces.
            Assert.Contains("FullPath:\"C:\\Windows\\notepad.exe\"", lines[1]);
            Assert.Contains("SizeInBytes:193536", lines[1]);
            Assert.Contains("Md5Sum:{0123456789abcdef0123456789abcdef}", lines[1]);
            Assert.StartsWith("(FileItem) ", lines[2]);
            Assert.Contains("FileName:\"hosts\"", lines[2]);
            Assert.Contains("SizeInBytes:824", lines[2]);
        }
    }
}
