using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Dranefen.FlickrServices
{
    /// <summary>
    /// What every call to the photo service needs: the application's key and shared secret, the
    /// user's token, the service addresses, and the HTTP and caching settings. The addresses come
    /// from the appSettings entries FlickrRestUrl, FlickrUploadUrl and FlickrReplaceUrl, each
    /// defaulting to the service's own address.
    /// </summary>
    public sealed partial class FlickrConnector
    {
        private string m_ApiKey;
        private string m_SharedSecret;
        private string m_ApiToken;

        private string m_BaseRestUrl = ConfigurationManager.AppSettings["FlickrRestUrl"] ?? "http://api.flickr.com/services/rest/";
        private string m_BaseUploadUrl = ConfigurationManager.AppSettings["FlickrUploadUrl"] ?? "http://api.flickr.com/services/upload/";
        private string m_BaseReplaceUrl = ConfigurationManager.AppSettings["FlickrReplaceUrl"] ?? "http://api.flickr.com/services/replace/";

        private string m_UserAgents = "FlickrServices/" + typeof(FlickrConnector).Assembly.GetName().Version;
        private IWebProxy m_Proxy;
        private int m_HttpTimeout = 100;

        private bool m_CacheImages = true;
        private TimeSpan m_CacheImagesTimeout = TimeSpan.FromDays(7);
        private bool m_ForceRecaching;

        /// <param name="apiKey">The application's key.</param>
        /// <param name="sharedSecret">The application's shared secret, which signs every call.</param>
        /// <param name="apiToken">The user's token, or null for calls that need no user.</param>
        public FlickrConnector(string apiKey, string sharedSecret, string apiToken)
        {
            m_ApiKey = apiKey;
            m_SharedSecret = sharedSecret;
            m_ApiToken = apiToken;
        }

        #region Keys and addresses

        public string ApiKey
        {
            get { return m_ApiKey; }
            set { m_ApiKey = value; }
        }

        public string SharedSecret
        {
            get { return m_SharedSecret; }
            set { m_SharedSecret = value; }
        }

        public string ApiToken
        {
            get { return m_ApiToken; }
            set { m_ApiToken = value; }
        }

        public string BaseRestUrl
        {
            get { return m_BaseRestUrl; }
            set { m_BaseRestUrl = value; }
        }

        public string BaseUploadUrl
        {
            get { return m_BaseUploadUrl; }
            set { m_BaseUploadUrl = value; }
        }

        public string BaseReplaceUrl
        {
            get { return m_BaseReplaceUrl; }
            set { m_BaseReplaceUrl = value; }
        }

        #endregion

        #region HTTP settings

        /// <summary>
        /// The User-Agent header of every request.
        /// </summary>
        public string UserAgents
        {
            get { return m_UserAgents; }
            set { m_UserAgents = value; }
        }

        /// <summary>
        /// The proxy for every request; null uses the system's.
        /// </summary>
        public IWebProxy Proxy
        {
            get { return m_Proxy; }
            set { m_Proxy = value; }
        }

        /// <summary>
        /// Request timeout in seconds.
        /// </summary>
        public int HttpTimeout
        {
            get { return m_HttpTimeout; }
            set { m_HttpTimeout = value; }
        }

        #endregion

        #region Caching settings

        /// <summary>
        /// Whether downloaded photos go to the cache and are served from it.
        /// </summary>
        public bool CacheImages
        {
            get { return m_CacheImages; }
            set { m_CacheImages = value; }
        }

        /// <summary>
        /// How long a photo downloaded with CachingModes.Custom stays in the cache.
        /// </summary>
        public TimeSpan CacheImagesTimeout
        {
            get { return m_CacheImagesTimeout; }
            set { m_CacheImagesTimeout = value; }
        }

        /// <summary>
        /// The folder of the cache (shared by all connectors, see Cache); by default "FlickrCache"
        /// in the application's local data folder.
        /// </summary>
        public string CachingFolder
        {
            get { return Cache.Folder; }
            set { Cache.Folder = value; }
        }

        /// <summary>
        /// When set, downloads skip the cache and replace what it holds.
        /// </summary>
        public bool ForceRecaching
        {
            get { return m_ForceRecaching; }
            set { m_ForceRecaching = value; }
        }

        #endregion

        #region Account

        /// <summary>
        /// The user's upload status (people.getUploadStatus): ID, name, whether the account is a
        /// pro account, bandwidth and file size limits. Loaded once per token and kept in the
        /// EntityCache.
        /// </summary>
        public UploadStatus AccountDetails
        {
            get
            {
                string key = EntityKeys.GetCacheKey(EntityTypes.UploadStatus, m_ApiToken);
                UploadStatus status = EntityCache.Get(key) as UploadStatus;
                if (status == null)
                {
                    status = UploadStatus.ParseFromXml(CallMethod("flickr.people.getUploadStatus").SelectSingleNode("user"));
                    EntityCache.Store(key, status);
                }
                return status;
            }
        }

        /// <summary>
        /// The user the token belongs to; its ID keys the user's cached lists.
        /// </summary>
        public UploadStatus Caller
        {
            get { return AccountDetails; }
        }

        #endregion

        #region Photos

        /// <summary>
        /// The details of a photo (flickr.photos.getInfo): owner, title, description, visibility,
        /// dates, tags and page addresses.
        /// </summary>
        public FullPhotoDetails GetPhotoInfo(string photoId)
        {
            XmlNode photo = CallMethod("flickr.photos.getInfo", "photo_id", photoId).SelectSingleNode("photo");
            return (FullPhotoDetails)new XmlSerializer(typeof(FullPhotoDetails), new XmlRootAttribute("photo")).Deserialize(new XmlNodeReader(photo));
        }

        #endregion

        #region Calls

        /// <summary>
        /// Reads a service reply into the given XML-serializable type.
        /// </summary>
        public static object DeserializeResponse(string response, Type type)
        {
            using (StringReader reader = new StringReader(response))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        /// <summary>
        /// Calls a REST method with the key and token, signed the way uploads are: api_sig is the MD5
        /// of the shared secret followed by each parameter name and value in sorted name order.
        /// Returns the reply's rsp element; a failed reply throws a FlickrException with the
        /// service's code and message. The method's own arguments follow as name, value pairs.
        /// </summary>
        private XmlElement CallMethod(string method, params string[] arguments)
        {
            SortedDictionary<string, string> parameters = new SortedDictionary<string, string>(StringComparer.Ordinal);
            parameters["method"] = method;
            for (int i = 0; i + 1 < arguments.Length; i += 2)
                parameters[arguments[i]] = arguments[i + 1];
            parameters["api_key"] = m_ApiKey;
            if (!string.IsNullOrEmpty(m_ApiToken))
                parameters["auth_token"] = m_ApiToken;

            StringBuilder signature = new StringBuilder(m_SharedSecret);
            StringBuilder query = new StringBuilder();
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                signature.Append(parameter.Key).Append(parameter.Value);
                query.Append(parameter.Key).Append('=').Append(Uri.EscapeDataString(parameter.Value)).Append('&');
            }
            query.Append("api_sig=").Append(CryptEngine.CalculateMD5Hash(signature.ToString()));

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(m_BaseRestUrl + "?" + query);
            request.UserAgent = m_UserAgents;
            if (m_Proxy != null)
                request.Proxy = m_Proxy;
            request.Timeout = m_HttpTimeout * 1000;

            XmlDocument reply = new XmlDocument();
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                reply.Load(stream);
            }

            XmlElement rsp = reply.DocumentElement;
            if (rsp.GetAttribute("stat") != "ok")
            {
                XmlElement error = rsp["err"];
                if (error == null)
                    throw new FlickrException(0, rsp.OuterXml);
                throw new FlickrException(int.Parse(error.GetAttribute("code")), error.GetAttribute("msg"));
            }
            return rsp;
        }

        #endregion
    }
}
