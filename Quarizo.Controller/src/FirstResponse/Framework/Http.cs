/*
 * Computes lowercase hex MD5 digests of ASCII text and defines fixed HTTP/1.1 status-line strings,
 * each ending in CRLF.
 */
using System.Security.Cryptography;
using System.Text;

namespace FirstResponse.Framework
{
  public class Http
  {
    public static string GetMD5HashBinHex(string val)
    {
      // Uses the whole 16-byte digest, giving 32 hex characters.
      return GetMD5HashBinHex(val, 16);
    }

    public static string GetMD5HashBinHex(string val, int maxBytes)
    {
      MD5 md5 = new MD5CryptoServiceProvider();
      // ASCII encoding turns each non-ASCII character into '?' before hashing.
      byte[] data = md5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(val));
      string retVal = string.Empty;
      // Each byte becomes two hex digits, e.g. 10 gives "0a"; a maxBytes above 16 indexes past the
      // 16-byte digest and throws.
      for (int i = 0; i < maxBytes; i++)
      {
        retVal += string.Format("{0:x02}", data[i]);
      }
      return retVal;
    }
    public const int HttpUnauthorizedStatus = 401;
    public static readonly string HttpProtocol = "HTTP/1.1";
    public static readonly string HttpOkResponse = HttpProtocol + " 200 OK\r\n";
    public static readonly string HttpUnauthorizedResponse = HttpProtocol + " 401 Unauthorized\r\n";
    public static readonly string HttpForbiddenResponse = HttpProtocol + " 403 Forbidden\r\n";
    public static readonly string HttpNotFoundResponse = HttpProtocol + " 404 Not Found\r\n";
  }
}
