using System;
using System.Web;

using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;
using System.ServiceModel.Syndication;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Quarizo.Model;

namespace IndicatorEditor
{
	#region ServerInfo
	public class ServerInfo
	{
		private string safeHostname = null;

		public string hostname
		{
			get
			{
				return safeHostname;
			}
			set
			{
				if (value.StartsWith("https://"))
					value = value.Substring("https://".Length);
				safeHostname = value.Trim();
			}
		}

		public ushort port = 443;
		public string username = null;
		public string password = null;
	}
	#endregion

	public class NetworkMirController : IMirController
	{
		/// <summary>
		/// Per-instance serializer for indicator documents, used by both GetObject overloads.
		/// </summary>
		XmlSerializer serializer = new XmlSerializer(typeof(IndicatorOfCompromise));

		public ServerInfo info;

        /// <summary>
        /// Base path for posting, listing and deleting indicators; paths are appended after host
        /// and port.
        /// </summary>
        private static String indicatorFeedUrl = "/workspaces/1/indicators/all/";

		public NetworkMirController(ServerInfo info)
		{
			this.info = info;
			// Registered on ServicePointManager, so it applies to every HTTPS request in the
			// process, and each new controller adds it again.
			ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(validateCertificateHandler);
		}

		public override string ToString()
		{
			string hostname = (this.info.hostname == null) ? "" : this.info.hostname;
			return this.GetType().Name + ":" + hostname;
		}

		/// <summary>
		/// Posts the indicator's XML to the indicator feed and returns the server's copy from the
		/// reply.
		/// </summary>
		public IndicatorOfCompromise SendIndicator(IndicatorOfCompromise ioc)
		{
			// The request body must be written before the response is read; the reply is parsed as
			// the indicator the server stored.
			WebRequest webRequest = getPostRequest(getCompleteUrl(indicatorFeedUrl));
			sendData(webRequest, IndicatorHelper.ToBytes(ioc));
			return (IndicatorOfCompromise)GetObject(new StringReader(getSuccessResponse(webRequest)));
		}

		/// <summary>
		/// Deletes the indicator at its address under the indicator feed, the feed path followed
		/// by the indicator's id.
		/// </summary>
		public bool RemoveIndicator(IndicatorOfCompromise ioc)
		{
			// Returns true or throws; failures never come back as false.
			return deleteRequest(getCompleteUrl(indicatorFeedUrl + ioc.Id + "/"));
		}

		public IndicatorOfCompromise GetIndicator(string path)
		{
			return (IndicatorOfCompromise)GetObject(getCompleteUrl(path));
		}

        public SyndicationFeed GetIndicatorFeed()
        {
            return GetIndicatorFeed(null);
        }

        public SyndicationFeed GetIndicatorFeed(string filter)
        {
            return GetFeed(getCompleteUrl(indicatorFeedUrl, filter));
        }

        public SyndicationFeed GetFeed(string path)
		{
            // The reader fetches the URL itself, so the resolver set below supplies the
            // credentials for that request.
            XmlTextReader reader = new XmlTextReader(path);
            
            reader.XmlResolver = getXmlResolver();
            reader.DtdProcessing = DtdProcessing.Prohibit;
            try
            {
                return SyndicationFeed.Load(reader);
            }
            catch (WebException ex)
            {
                throw new MirControllerException(ex.Message);
            }
            catch (UriFormatException ex)
            {
                throw new MirControllerException(ex.Message);
            }
            catch (XmlException ex)
            {
                throw new MirControllerException(ex.Message);
            }
            catch (IOException ex)
            {
                throw new MirControllerException(ex.Message);
            }
		}

		/// <summary>
		/// Loads and deserializes an indicator straight from a URL; deserialization errors surface
		/// as InvalidOperationException, which is mapped to a generic message.
		/// </summary>
		public Object GetObject(string url)
		{
			try
			{
			    XmlTextReader reader = new XmlTextReader(url);
			    reader.XmlResolver = getXmlResolver();
			    reader.DtdProcessing = DtdProcessing.Prohibit;
                    
				return serializer.Deserialize(reader);

			}
			catch (UriFormatException)
			{
				throw new MirControllerException(String.Format("Invalid URL {0}", url));
			}
			catch (WebException ex)
			{
				throw new MirControllerException(ex.Message);
			}
			catch (InvalidOperationException)
			{
				throw new MirControllerException("may be having network issues");
			}
		}

		/// <summary>
		/// Parses XML already in memory, such as a POST reply, so no resolver or credentials are
		/// needed.
		/// </summary>
		public Object GetObject(TextReader txtReader)
		{
			try
			{
				XmlTextReader reader = new XmlTextReader(txtReader);
				reader.DtdProcessing = DtdProcessing.Prohibit;
				return serializer.Deserialize(reader);
			}
			catch (InvalidOperationException)
			{
				throw new MirControllerException("may be having network issues");
			}
		}

		private static string getSuccessResponse(WebRequest webRequest)
		{
			WebResponse webResponse = null;
			string responseMsg;

			try
			{
				// Ten seconds, in milliseconds, for the response to arrive.
				webRequest.Timeout = 10000;
				webResponse = webRequest.GetResponse();

				//Try to read response
				StreamReader sr = new StreamReader(webResponse.GetResponseStream());
				// The body is read before the status check, so it is already consumed when the
				// code is rejected.
				responseMsg = sr.ReadToEnd().Trim();
				sr.Close();

				HttpStatusCode statusCode = ((HttpWebResponse)webResponse).StatusCode;
				// Only 200 and 201 count as success; this exception is not a WebException, so it
				// passes through the catch below.
				if (statusCode != HttpStatusCode.OK && statusCode != HttpStatusCode.Created)
					throw new MirControllerException(String.Format("Server returned error code: {0}", statusCode));
			}
			catch (WebException e)
			{
				throw new MirControllerException(e.Message);
			}
			finally
			{
				if (webResponse != null)
					webResponse.Close();
			}

			return responseMsg;
		}

		private bool deleteRequest(string url)
		{
			WebRequest webRequest;

			try
			{
				webRequest = WebRequest.Create(url);
			}
			catch (UriFormatException)
			{
				throw new MirControllerException(String.Format("Invalid URL {0}", url));
			}
			webRequest.Method = "DELETE";
			// Each request carries the server credentials; no session is kept between calls.
			webRequest.Credentials = new NetworkCredential(info.username, info.password);

			//finish constructing HTTP request
			WebResponse webResponse = null;

			try
			{
				webResponse = webRequest.GetResponse();

				HttpStatusCode statusCode = ((HttpWebResponse)webResponse).StatusCode;
				if (statusCode != HttpStatusCode.OK && statusCode != HttpStatusCode.Created)
					throw new MirControllerException(String.Format("Server returned error code: {0}", statusCode));
			}
			catch (WebException e)
			{
				throw new MirControllerException(e.Message);
			}
			finally
			{
				if (webResponse != null)
					webResponse.Close();
			}

			return true;
		}

		/// <summary>
		/// ContentLength has to be set before the request stream is opened; the stream is closed
		/// even when writing fails.
		/// </summary>
		private static void sendData(WebRequest webRequest, byte[] bytes)
		{
			Stream stream = null;

			try
			{
				webRequest.ContentLength = bytes.Length;
				stream = webRequest.GetRequestStream();
				stream.Write(bytes, 0, bytes.Length);
			}
			catch (WebException e)
			{
				throw new MirControllerException(e.Message);
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}
		}

		/// <summary>
		/// Builds a POST for XML with credentials; the caller writes the body with sendData.
		/// </summary>
		private WebRequest getPostRequest(string url)
		{
			WebRequest webRequest;

			try
			{
				webRequest = WebRequest.Create(url);
			}
			catch (UriFormatException)
			{
				throw new MirControllerException(String.Format("Invalid URL {0}", url));
			}
			webRequest.ContentType = "text/xml;charset=utf-8";
			webRequest.Method = "POST";
			webRequest.Credentials = new NetworkCredential(info.username, info.password);

			return webRequest;
		}

		/// <summary>
		/// Creates a new resolver on each call, carrying the current username and password.
		/// </summary>
		private XmlUrlResolver getXmlResolver()
		{
			XmlUrlResolver resolver = null;
			if (resolver == null)
			{
				resolver = new XmlUrlResolver();
				resolver.Credentials = new NetworkCredential(info.username, info.password);
			}

			return resolver;
		}

        private string getCompleteUrl(string path)
        {
            return getCompleteUrl(path, null);
        }

        private string getCompleteUrl(string path, string filter)
        {
            if (!String.IsNullOrEmpty(filter))
            {
                path += "?filter=" + HttpUtility.UrlEncode(filter);
            }
            return "https://" + info.hostname + ":" + info.port.ToString() + path;
        }

		/// <summary>
		/// Accepts a server certificate only when TLS reports no policy errors at all.
		/// </summary>
		static bool validateCertificateHandler(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}
    }
}
