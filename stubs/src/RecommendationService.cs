// Part of the stand-in web server (see Program.cs): stands in for the recommendation services of
// the program's services server under {ServicesBaseUrl}/WebComputing/:
// - SimpleMessageGenerator.aspx, to which 006 MessageGenerator posts RequestData
//   (<SimpleMessageRequest> with the sender and an optional message), AccessToken and Signature
//   (md5 of "<signature key>:<token>"). It checks the signature and builds the subject and body of
//   a recommendation mail from the request, answering a SimpleMessageResponse.
// - RecommendationHandler.aspx (the address the program reads from its RecommendationHandlerUrl
//   setting), to which 006 Recommender posts xmlI (<RecommendationRequest> with the sender, the
//   recipients and an optional message), mySalt and myHash (md5 of "<hash salt><salt>"). It checks
//   the hash, the sender and each recipient address, records every accepted recipient in
//   <store>/recommendations.log and answers a StatisticsResult with one Response per recipient.
// The keys are the placeholders that the program's code and hidden-string stand-ins hold.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class RecommendationService : IService
	{
		private const string SignatureKey = "YOUR_SIGNATURE_KEY";
		private const string HashSalt = "Mod_Server_m_hash_salt_v2";

		private readonly string storeDir;
		private readonly object sync = new object();

		public RecommendationService(string storeDir)
		{
			this.storeDir = storeDir;
			Directory.CreateDirectory(storeDir);
		}

		public string Prefix
		{
			get { return "/app/WebComputing/"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8);
			if (path.Equals("SimpleMessageGenerator.aspx", StringComparison.OrdinalIgnoreCase))
				Program.Reply(context, 200, "text/xml", GenerateMessage(form).ToString());
			else if (path.Equals("RecommendationHandler.aspx", StringComparison.OrdinalIgnoreCase))
				Program.Reply(context, 200, "text/xml", Recommend(form).ToString());
			else
				Program.Reply(context, 404, "text/plain", "No such service: " + path);
		}

		private static XElement GenerateMessage(NameValueCollection form)
		{
			string token = form["AccessToken"] ?? string.Empty;
			if (token.Length != 32 || form["Signature"] != Md5(SignatureKey + ":" + token))
				return new XElement("SimpleMessageResponse", Responses(Failed(401, "The request is not signed.")));

			XElement request;
			try { request = XElement.Parse(form["RequestData"] ?? string.Empty); }
			catch (Exception ex) { return new XElement("SimpleMessageResponse", Responses(Failed(400, "Unreadable request: " + ex.Message))); }

			string name = ((string)request.Element("SenderName") ?? string.Empty).Trim();
			string email = ((string)request.Element("SenderEmail") ?? string.Empty).Trim();
			if (name.Length == 0)
				return new XElement("SimpleMessageResponse", Responses(Failed(400, "The sender has no name.")));

			StringBuilder body = new StringBuilder();
			body.AppendFormat("Hello,\r\n\r\n{0}{1} uses this photo editor and recommends it to you.\r\n", name, email.Length > 0 ? " (" + email + ")" : string.Empty);
			XElement requests = request.Element("SimpleMessageRequests");
			if (requests != null)
			{
				foreach (XElement message in requests.Elements("SimpleMessageRequest").Elements("Message"))
					body.AppendFormat("\r\n{0}\r\n", message.Value);
			}
			return new XElement("SimpleMessageResponse",
				new XElement("Subject", name + " recommends a photo editor to you"),
				new XElement("Body", body.ToString()),
				Responses(new XElement("Response", new XElement("Status", "Success"))));
		}

		private XElement Recommend(NameValueCollection form)
		{
			string salt = form["mySalt"] ?? string.Empty;
			if (salt.Length == 0 || form["myHash"] != Md5(HashSalt + salt))
				return new XElement("StatisticsResult", Responses(Failed(401, "The request is not signed.")));

			XElement request;
			try { request = XElement.Parse(form["xmlI"] ?? string.Empty); }
			catch (Exception ex) { return new XElement("StatisticsResult", Responses(Failed(400, "Unreadable request: " + ex.Message))); }

			XElement sender = request.Element("Sender");
			string name = sender == null ? string.Empty : ((string)sender.Attribute("Name") ?? string.Empty).Trim();
			string email = sender == null ? string.Empty : ((string)sender.Attribute("Email") ?? string.Empty).Trim();
			string[] recipients = request.Elements("Recipients").Elements("Recipient").Select(r => ((string)r.Attribute("Email") ?? string.Empty).Trim()).ToArray();
			if (name.Length == 0)
				return new XElement("StatisticsResult", Responses(Failed(400, "The sender has no name.")));
			if (recipients.Length == 0)
				return new XElement("StatisticsResult", Responses(Failed(400, "There is no recipient.")));

			XElement responses = Responses();
			lock (sync)
			{
				foreach (string recipient in recipients)
				{
					if (!IsAddress(recipient))
					{
						responses.Add(Failed(400, "Not a valid e-mail address: " + recipient));
						continue;
					}
					File.AppendAllText(Path.Combine(storeDir, "recommendations.log"),
						string.Join("\t", name, email, recipient) + Environment.NewLine);
					responses.Add(new XElement("Response", new XElement("Status", "Success")));
				}
			}
			return new XElement("StatisticsResult", responses);
		}

		private static bool IsAddress(string text)
		{
			try
			{
				MailAddress address = new MailAddress(text);
				return address.Address == text && address.Host.Contains(".");
			}
			catch (FormatException)
			{
				return false;
			}
		}

		private static XElement Responses(params XElement[] responses)
		{
			return new XElement("Responses", responses);
		}

		private static XElement Failed(int code, string message)
		{
			return new XElement("Response", new XElement("Status", "Failed"),
				new XElement("Error", new XElement("Code", code), new XElement("Message", message)));
		}

		private static string Md5(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				StringBuilder hex = new StringBuilder();
				foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(text)))
					hex.Append(b.ToString("x2"));
				return hex.ToString();
			}
		}
	}
}
