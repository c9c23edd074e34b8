using System;
using System.IO;
using System.Xml;
using Quarizo;
using Quarizo.Apollo;

namespace ReadItems
{
    /// <summary>
    /// Reads an audit-result item list file (plain, .gz or .zip) and prints its schema and items.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Registers the data format of every class of the item library, so a reader can tell
        /// from an item list's schema which class its items are.
        /// </summary>
        public static void RegisterItemFormats()
        {
            foreach (Type type in typeof(ItemBase).Assembly.GetTypes())
                if (DataFormat.GetXsdDataFormatAttribute(type) != null)
                    DataFormat.FromType(type);
        }

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: ReadItems.exe <item list file>");
                return 1;
            }
            RegisterItemFormats();

            ApolloDataReader reader = new ApolloDataReader();
            Console.WriteLine("Schema: {0}", reader.DetectItemSchema(args[0]));
            using (Stream input = Compression.OpenRead(args[0]))
            using (XmlReader xr = XmlReader.Create(input))
            {
                xr.MoveToContent();
                foreach (object item in reader.ReadItemList(xr))
                    Console.WriteLine(item);
            }
            return 0;
        }
    }
}
