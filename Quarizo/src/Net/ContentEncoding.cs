#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using ICSharpCode.SharpZipLib.GZip;
#endregion

namespace Quarizo.Net {

    /// <summary>
    /// Supported content-encoding types.
    /// </summary>
    /// <remarks>
    /// 
    /// In reference to http://tools.ietf.org/html/rfc2616#section-2.2 :
    /// The lexical grammar and ordering recommendations are derived from the http://tools.ietf.org/html/rfc2045 MIME discrete-media 
    /// type for application. The List here is trimmed down to those we care about, and we consider only the vanilla type:
    /// 
    ///  Content-transfer-encoding := "Content-Transfer-Encoding" ":" mechanism
    ///  where mechanism has the paretn tree extension-token* | x-token*
    /// </remarks>
    public class ContentEncoding {
        public const string Gzip = "gzip";

        public static string Detect(byte[] data, int start) {
            if ((data.Length - start) < 2) {
                throw new ArgumentException("At least 2 bytes of data must be available");
            }

            if ((data[start + 0] == GZipConstants.ID1) && (data[start + 1] == GZipConstants.ID2)) {
                return Gzip; // http://en.wikipedia.org/wiki/Gzip
            }

            return null;
        }

        public static string Detect(Stream input) {
            long origin = input.CanSeek ? input.Position : -1;
            byte[] buffer = new byte[4];

            int read = input.Read(buffer, 0, 4);
            if (origin >= 0) {
                input.Position = origin;
            }
            if (read < 4) {
                return null; // no follow on data available
            }

            return Detect(buffer, 0);
        }

        public static string Detect(string localPath) {
            using (Stream fs = File.OpenRead(localPath)) {
                return Detect(fs);
            }
        }
    }
}
