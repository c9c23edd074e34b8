/*
 * Holds one string-match result as an ItemBase record with six plain get/set properties over
 * private fields. Nothing is validated or derived, so every value, including null, comes back
 * exactly as it was set.
 */
#region Using directives



using System.Xml.Serialization;
using Quarizo;


#endregion

namespace Quarizo.Apollo {
    [XsdDataFormat("http://schemas.quarizo.com/2010/09/", "mir.stringmatch", ContainerName = "itemList", Priority = 0, MemberOf = "ResultDataOnly")]
    public class StringMatchItem : ItemBase {
        private string devicePath;
        /// <summary>
        /// Sector and Offset are nullable, so a missing position stays distinct from a real
        /// position of zero.
        /// </summary>
        private ulong? sector;
        private ulong? offset;
        /// <summary>
        /// Only a reference to the given FileItem is stored, so later changes to that object show
        /// through this property.
        /// </summary>
        private FileItem file;
        private string regex;
        private string snippet;

        [Display(SingularNoun = "Device Path")]
        public string DevicePath {
            get { return devicePath; }
            set { devicePath = value; }
        }

        [Display(SingularNoun = "Sector")]
        public ulong? Sector {
            get { return sector; }
            set { sector = value; }
        }

        [Display(SingularNoun = "Offset")]
        public ulong? Offset {
            get { return offset; }
            set { offset = value; }
        }

        [Display(SingularNoun = "File")]
        public FileItem File {
            get { return file; }
            set { file = value; }
        }

        [Display(SingularNoun = "Regex")]
        public string Regex {
            get { return regex; }
            set { regex = value; }
        }

        [Display(SingularNoun = "Snippet")]
        public string Snippet {
            get { return snippet; }
            set { snippet = value; }
        }
    }
}
