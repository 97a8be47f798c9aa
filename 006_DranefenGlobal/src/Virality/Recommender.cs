/*
 * Sends a recommendation request to a web handler and reports the outcome through two events. Send
 * checks its arguments and builds an XML document of sender, recipients and an optional message.
 * It posts that document through one shared WebDataPoster, together with a random salt and an MD5
 * hash, either blocking or in the background. The poster's response handler parses the reply as a
 * StatisticsResult and raises either RecommendationFailed or RecommendationSent. Its error handler
 * raises RecommendationFailed with code 999, and a pending flag set under a lock allows one send
 * at a time per instance.
 */
using System;
using System.Xml.Serialization;
using System.Net;
using System.Security;
using System.Net.Mail;
using System.Security.Cryptography; 
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using Dranefen.General;
using Dranefen.General.Web;
using System.IO;
using Dranefen.Global.UsageStatistics;

namespace Dranefen.Global.Virality
{
#region "Recommender" class

    public class Recommender
    {
        private EventHandler mo_RecommendationSent;
        private EventHandler<RecommendationSendFailed> mo_RecommendationFailed;
    
        private bool m_sendAborted = false;
        private bool m_pending = false;
        /// <summary>
        /// Static fields are initialized before any instance, so m_url is already set when this
        /// poster is created.
        /// </summary>
        private WebDataPoster m_poster = new WebDataPoster(m_url, 60000);

        /// <summary>
        /// A RecommendationHandlerUrl app setting overrides the URL that is otherwise composed from
        /// the services base URL and the handler name.
        /// </summary>
        private static string m_url = System.Configuration.ConfigurationManager.AppSettings["RecommendationHandlerUrl"] ?? string.Format(Mod_Server.m_url_pattern, MainApplication.ServicesBaseUrl,
                                                    FileNames.WeServices_RecommendationHandler_Name);
        private static SecureString m_password = Cryptography.StringToSecureString(Mod_Server.m_password);
        private static SecureString m_salt = Cryptography.StringToSecureString(Mod_Server.m_salt);
        /// <summary>
        /// Converted back to plain text on each Send to feed CalculateHash.
        /// </summary>
        private static SecureString m_hashSalt = Cryptography.StringToSecureString(Mod_Server.m_hash_salt_v2);
        

        public Recommender()
        {
            // ServicePointManager holds this callback for the whole process, so it governs every
            // HTTPS request the application makes; each new instance assigns it again.
            ServicePointManager.ServerCertificateValidationCallback = CertificateValidationCallback;
        }


#region "Events"

#region "Successful Send"

        public event EventHandler RecommendationSent
        {
            add { mo_RecommendationSent += value; }
            remove { mo_RecommendationSent -= value; }
        }


        private void On_RecommendationSent(object sender, EventArgs e)
        {
            // Raises the event only when at least one handler is subscribed.
            if (mo_RecommendationSent != null)
                mo_RecommendationSent(sender, e);
        }

#endregion


#region "Failed to Send"

        public event EventHandler<RecommendationSendFailed> RecommendationFailed
        {
            add { mo_RecommendationFailed += value; }
            remove { mo_RecommendationFailed -= value; }
        }


        private void On_RecommendationFailed(object sender, RecommendationSendFailed e)
        {
            if (mo_RecommendationFailed != null)
                mo_RecommendationFailed(sender, e);
        }

#endregion

#endregion


        /// <summary>
        /// Defaults to a background send, so the outcome reaches the caller only through the
        /// events.
        /// </summary>
        public void Send(string senderName, string senderEmail, string[] recipients, string message)
        {
            Send(senderName, senderEmail, recipients, message, false);
        }

        public void Send(string senderName, string senderEmail, string[] recipients, string message, bool wait)
        {
            // Cleared on every call, so a transport error from an earlier send does not make
            // m_poster_GotResponse ignore this one.
            m_sendAborted = false;

            // The check-and-set under the lock lets one caller claim the instance; a second Send
            // while one is pending fails at once with code 998 and leaves the first send alone.
            lock (this)
            {
                if (m_pending)
                {
                    On_RecommendationFailed(this, new RecommendationSendFailed(998, "Sending not allowed because another sending operation is currently pending"));
                    return;
                }
                else
                    m_pending = true;
            }


            int nErrorCode = -1;
            string sErrorMsg = null;

            // Both checks run, so when the name and the recipients are both missing, the later
            // recipient error 996 is the one reported. The sender email is not checked.
            if (string.IsNullOrEmpty(senderName))
            {
                nErrorCode = 997;
                sErrorMsg = "You must specify sender name";
            }

            if (recipients == null || recipients.Length == 0)
            {
                nErrorCode = 996;
                sErrorMsg = "At least one recipient must be specified";
            }

            if (nErrorCode != -1)
            {
                On_RecommendationFailed(this, new RecommendationSendFailed(nErrorCode, sErrorMsg));
                // Clearing the pending flag lets the caller retry after correcting the input.
                m_pending = false;
                return;
            }
            
            
            string sMessage = @"<RecommendationRequest>";
            // Names and addresses are XML-escaped, so quotes and angle brackets cannot break the
            // attribute values.
            sMessage += string.Format(@"<Sender Name=""{0}"" Email=""{1}"" />", SecurityElement.Escape(senderName), SecurityElement.Escape(senderEmail));
            sMessage += "<Recipients>";
            
            foreach (string recipientEmail in recipients)
            {
                sMessage += string.Format("<Recipient Email=\"{0}\" />", SecurityElement.Escape(recipientEmail));
            }
            
            sMessage += "</Recipients>";
        
            if (!string.IsNullOrEmpty(message))
            {
                // Any "]]>" in the message is split across two CDATA sections, e.g. "a]]>b"
                // becomes "a]]]]><![CDATA[>b", which parses back to "a]]>b".
                sMessage += string.Format("<Message><![CDATA[{0}]]></Message>", message.Replace("]]>", "]]]]><![CDATA[>"));
            }
            
            sMessage += "</RecommendationRequest>";

            
            m_poster.AddParameter("xmlI", sMessage);

            // A fresh 32-character salt is made per request, and the handler receives it beside
            // the hash so it can recompute that hash with its own copy of the hash salt.
            string salt = ValueGenerator.GenerateRandomString(32);
            m_poster.AddParameter("mySalt", salt);
            m_poster.AddParameter("myHash", CalculateHash(salt, Cryptography.SecureStringToString(m_hashSalt)));
            // Removing before adding keeps each handler attached once, although every Send reuses
            // the same poster; removing a handler that is not attached has no effect.
            m_poster.Error -= m_poster_Error;
            m_poster.GotResponse -= m_poster_GotResponse;
            m_poster.Error += new EventHandler<WebDataPoster.ExceptionEventArgs> (m_poster_Error);
            m_poster.GotResponse += new EventHandler<WebDataPoster.ResponseEventArgs>(m_poster_GotResponse);
            
            if (wait)
                m_poster.Send();
            else
                m_poster.BeginSend();
        }


        public void Abort()
        {
            lock (this)
            {
                // Reaches the poster only while a send is pending; otherwise Abort does nothing.
                if (m_pending)
                    m_poster.Abort();
            }
        }


        private void m_poster_GotResponse(object sender, WebDataPoster.ResponseEventArgs e)
        {
            // Pending is cleared before the m_sendAborted check, so a new send is allowed even
            // when this reply is then ignored after a transport error.
            m_pending = false;

            if (m_sendAborted)
                return;

            string responseBody = e.Response;

            StatisticsResult result = null;

            // An empty body, or one that fails to deserialize, leaves result null, which falls
            // through to RecommendationSent.
            if (!string.IsNullOrEmpty(responseBody))
            {
                try
                {
                    XmlSerializer reader = new XmlSerializer(typeof(StatisticsResult));
                    TextReader stringReader = new StringReader(responseBody);
                    result = reader.Deserialize(stringReader) as StatisticsResult;
                    reader = null;

                    stringReader.Close();
                }
                catch
                {
                    result = null;
                }
            }


            if (result != null && result.Responses != null)
			{
				// The first failed entry that carries an Error is reported in place of the success
				// event; failed entries without an Error are passed over.
				foreach (StaisticsResponseBase response in result.Responses)
				{
                    if (response.Status == StaisticsResponseStatus.Failed && response.Error != null)
					{
						On_RecommendationFailed(this, new RecommendationSendFailed(response.Error.Code, response.Error.Message));
                        return;
					}
				}
			}

            On_RecommendationSent(this, EventArgs.Empty);
        }

        private void m_poster_Error(object sender, WebDataPoster.ExceptionEventArgs e)
        {
            // Marks the send so that a response arriving after this error raises no further event;
            // 999 sets transport errors apart from the 996-998 validation codes.
            m_sendAborted = true;
            On_RecommendationFailed(this, new RecommendationSendFailed(999, e.Exception.Message));
        }

        
        private string CalculateHash(string salt, string salt2)
        {
            // The order matters: salt2 comes first, e.g. salt "ab" with salt2 "xy" hashes "xyab".
            string sHashString = string.Format("{0}{1}", salt2, salt);
            return Cryptography.GetMD5HashFromASCIIString(sHashString);
        }

        private bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain,
                        SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when no SSL policy error was reported.
            return sslPolicyErrors == SslPolicyErrors.None;
        }
    }

#endregion
}
