/*
 * Holds an update server's base URL, credentials, updates folder and optional request page, and
 * builds an HttpWebRequest for a server-relative path. Without a request page it forms a GET URL
 * from the parts. With a request page it sends a POST to that page, whose body is built from a
 * resource format and carries the credentials, path and folder. Every request gets the same user
 * agent, has keep-alive turned off and has a 30-second timeout.
 */
using System;
using System.Text;
using System.Security;
using System.Net;
using System.IO;
using Dranefen.General;

namespace Dranefen.Update
{
    /// <summary>
    /// Provides convenience class to retrieve update server informations
    /// </summary>
    public sealed class UpdateServerDetails
    {
        /// <summary>
        /// Null or empty makes GetRequest build direct GET URLs; only the five-argument constructor
        /// sets it.
        /// </summary>
        private string requestPage;
        private string updatesPath;
        private string updateUrl;
        private SecureString userName;
        private SecureString password;

        public UpdateServerDetails(string updateUrl, SecureString username, SecureString password, string updatesFolder)
        {
            this.updateUrl = updateUrl;
            this.userName = username;
            this.password = password;
            this.updatesPath = updatesFolder;
        }

        public UpdateServerDetails(string updateUrl, SecureString username, SecureString password, string updatesFolder, string requestPage)
            : this(updateUrl, username, password, updatesFolder)
        {
            this.requestPage = requestPage;
        }

        public string UpdateUrl
        {
            get { return updateUrl; }
        }

        public SecureString UserName
        {
            get { return userName; }
        }

        public SecureString Password
        {
            get { return password; }
        }

        /// <summary>
        /// Gets an HttpWebRequest according to the current update server options
        /// </summary>
        /// <param name="relativePath">The file download path relative to the update path folder</param>
        public HttpWebRequest GetRequest(string relativePath)
        {
            HttpWebRequest request = null;
            if (string.IsNullOrEmpty(requestPage))
            {
                relativePath = relativePath.Replace('\\', '/');
                request = (HttpWebRequest)HttpWebRequest.Create(String.Format("{0}/{1}/{2}", updateUrl, updatesPath, relativePath));
            }
            else
            {
                // In the POST form the path goes the other way and uses backslashes, so the
                // request page receives a Windows-style path.
                relativePath = relativePath.Replace('/', '\\');
                request = (HttpWebRequest)HttpWebRequest.Create(String.Format("{0}/{1}", updateUrl, requestPage));
                request.Method = "POST";
                // Turns the secure credentials into plain strings to build the body; the format's
                // placeholders take the user name, password, relative path and updates folder in
                // that order.
                string content = String.Format(Properties.Resources.HttpRequestBodyFormat, Cryptography.SecureStringToString(userName), Cryptography.SecureStringToString(password), relativePath, updatesPath);
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(content);
                request.ContentType = Properties.Resources.HttpRequestBodyContentType;
                // ContentLength is the UTF-8 byte count and has to be set before GetRequestStream,
                // because it cannot change once writing has begun.
                request.ContentLength = buffer.Length;
                // Getting the request stream opens the connection, so for POST requests network
                // errors surface here, before any response is requested.
                Stream postStream = request.GetRequestStream();
                postStream.Write(buffer, 0, buffer.Length);
            }
            if (request != null)
            {
                request.UserAgent = Properties.Resources.HttpUserAgent;
                request.KeepAlive = false;
                // Timeout is in milliseconds, so 30 * 1000 means 30 seconds.
                request.Timeout = 30 * 1000;
            }
            return request;
        }
    }
}
