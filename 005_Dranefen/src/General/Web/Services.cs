using System;
using System.Diagnostics;
using System.Net;

namespace Dranefen.General.Web
{
    /// <summary>
    /// Small web helpers: opening a page in the default browser and checking that a web address
    /// answers.
    /// </summary>
    public static class Services
    {
        /// <summary>
        /// Opens the address with the program the system associates with it (the default browser).
        /// </summary>
        public static void OpenUrl(string url)
        {
            Process.Start(url);
        }

        public static bool IsConnectionAvailable(string url)
        {
            string statusDescription;
            return IsConnectionAvailable(url, out statusDescription);
        }

        /// <summary>
        /// Requests the address and reports whether the server answered with a success status;
        /// statusDescription holds the server's status text or the error message.
        /// </summary>
        public static bool IsConnectionAvailable(string url, out string statusDescription)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = 10000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    statusDescription = response.StatusDescription;
                    return (int)response.StatusCode < 400;
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                statusDescription = response != null ? response.StatusDescription : ex.Message;
                return false;
            }
            catch (Exception ex)
            {
                statusDescription = ex.Message;
                return false;
            }
        }
    }
}
