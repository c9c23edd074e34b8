/*
 * Holds controller identity and version details read from a "controllerinfo" XML document, one
 * element per property, and formats them as text for display.
 */
using System;
using System.Xml.Serialization;

namespace Quarizo.Model {
    [Serializable]
    [XmlRoot("controllerinfo")]
    public class ControllerInfo {

        string uri;
        /// <summary>
        /// Excluded from XML, so a deserialized instance has a null Uri until the caller sets it.
        /// </summary>
        [XmlIgnore]
        public string Uri {
            get { return uri; }
            set { uri = value; }
        }

        string versionString;
        [XmlElement("version")]
        public string VersionString {
            get { return versionString; }
            set { versionString = value; }
        }

        string devRelease;
        [XmlElement("devrelease")]
        public string DevRelease {
            get { return devRelease; }
            set { devRelease = value; }
        }


        string revision;
        [XmlElement("revision")]
        public string Revision {
            get { return revision; }
            set { revision = value; }
        }

        string id;
        [XmlElement("id")]
        public string Id {
            get { return id; }
            set { id = value; }
        }

        string log;
        [XmlElement("log")]
        public string Log {
            get { return log; }
            set { log = value; }
        }

        /// <summary>
        /// Joins the fields with carriage returns; DevRelease comes last without a label, and Log
        /// is left out.
        /// </summary>
        public override string ToString() {
            return string.Format(
                "Uri: {0}\rVersion: {1}\rRevision: {2}\rId: {3}\r{4}",
                this.uri, this.versionString, this.revision, this.id, this.devRelease
                );
        }
    }
}
