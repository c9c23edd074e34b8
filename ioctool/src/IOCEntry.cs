/*
 * Plain holder for the location, name, id and optional last-modified time of one indicator entry.
 */
using System;
using System.Xml.XPath;
using System.Xml.Serialization;
using Quarizo;
using Quarizo.Model;

namespace Quarizo
{
    public class IOCEntry
    {
        public string Uri { get; set; }
        public string Name { get; set; }
        public string Id { get; set; }
        public DateTime? LastModified { get; set; }
    }
}
