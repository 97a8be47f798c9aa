/*
 * Fetches and parses product update information from a file, a stream or the update server.
 * UpdatesUrlFactory builds the server-relative path, UpdateServerDetails turns it into an HTTP
 * request, and the Stream overload is the one place ProductVersion XML is deserialized.
 * GetLatestVersionDetails chains two requests: it first reads the latest-updates list to pick a
 * version number, then fetches that version's details. A static constructor installs a certificate
 * check before any of these run.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;

namespace Dranefen.Update
{
    /// <summary>
    /// Provides convenience functions to retrieve product updating information.
    /// </summary>
    public static class UpdateInfoManager
    {
        /// <summary>
        /// Runs once, before this class is first used. ServicePointManager's callback is global to
        /// the application domain, so it governs every HTTPS request made there, not only update
        /// requests.
        /// </summary>
        static UpdateInfoManager()
        {
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reported no policy errors; a name
        /// mismatch, an untrusted chain or a missing certificate all cause rejection.
        /// </summary>
        private static bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        public static ProductVersion GetProductVersionDetails(string filename)
        {
            // FileShare.Read lets other readers open the file at the same time but blocks writers
            // while it is parsed.
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                ProductVersion ret = GetProductVersionDetails(stream);
                stream.Close();
                return ret;
            }
        }

        public static ProductVersion GetProductVersionDetails(UpdateServerDetails serverDetails, string productName, SerializableVersion version)
        {
            string url = UpdatesUrlFactory.GetUpdateInfoUrl(productName, version);
            HttpWebRequest request = serverDetails.GetRequest(url);
            // GetResponse throws WebException for HTTP error statuses, so an unknown version ends
            // in an exception rather than a null result.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream stream = response.GetResponseStream();
            ProductVersion ret = GetProductVersionDetails(stream);
            stream.Close();
            response.Close();
            return ret;
        }

        public static ProductVersion GetProductVersionDetails(Stream stream)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ProductVersion));
            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTDs ignored and no resolver set, the parser fetches no external entities or
            // documents while reading.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(stream, settings);
            // 'as' yields null if the root does not deserialize to a ProductVersion; XML the
            // serializer cannot read makes it throw InvalidOperationException.
            return serializer.Deserialize(reader) as ProductVersion;
        }

        public static ProductVersion GetLatestVersionDetails(UpdateServerDetails serverDetails, string productName, ReleaseStage minimumStage)
        {
            SerializableVersion version = GetLatestVersionNumber(serverDetails, productName, minimumStage);
            // Null means no release in the list met minimumStage, and in that case no second
            // request is sent.
            if (version != null)
                return GetProductVersionDetails(serverDetails, productName, version);
            else return null;
        }

        public static SerializableVersion GetLatestVersionNumber(UpdateServerDetails serverDetails, string productName, ReleaseStage minimumStage)
        {
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream stream = null;
            XmlDocument xmlDocument = null;
            SerializableVersion latestVersion = null;
            try
            {
                string url = UpdatesUrlFactory.GetLatestUpdatesInfoUrl(productName);
                request = serverDetails.GetRequest(url);
                response = (HttpWebResponse)request.GetResponse();
                stream = response.GetResponseStream();

                xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(stream);
                // "//ReleaseDetails" matches those elements at any depth, in document order.
                XmlNodeList nodes = xmlDocument.SelectNodes("//ReleaseDetails");

                if (nodes != null)
                {
                    foreach (XmlElement element in nodes)
                    {
                        // Each ReleaseDetails needs VersionNumber and Stage children: a missing
                        // child gives a null node, and reading its InnerText throws. Enum.Parse is
                        // case-sensitive and throws for a stage name it does not know.
                        XmlNode node = element.SelectSingleNode("VersionNumber");
                        SerializableVersion version = new SerializableVersion(node.InnerText);
                        XmlNode stageNode = element.SelectSingleNode("Stage");
                        ReleaseStage stage = (ReleaseStage)Enum.Parse(typeof(ReleaseStage), stageNode.InnerText);
                        // The comparison uses the enum's underlying values. Each match overwrites
                        // the previous one, so when several releases qualify, the one listed last
                        // is returned whatever its number.
                        if (stage >= minimumStage)
                            latestVersion = version;
                    }
                }
            }
            finally
            {
                // Closing in finally releases the connection even when loading or parsing throws;
                // the exception still reaches the caller.
                if (stream != null) stream.Close();
                stream = null;
                if (response != null) response.Close();
                response = null;
            }
            return latestVersion;
        }
    }
}
