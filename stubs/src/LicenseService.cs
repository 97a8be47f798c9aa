// Part of the stand-in web server (see Program.cs): stands in for the license activation address
// of the program's services server, {ServicesBaseUrl}/v2/activate.php?action=activate, to which
// 006 SerialBasedLicense posts productName, productVersion, nonce, authenticity
// (md5 of "<passphrase>-<nonce>") and the license XML. It checks the request and records it in
// <store>/requests.log, but it activates no license: every answer is a LicenseResponse with
// Valid false and the reason.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class LicenseService : IService
	{
		/// <summary>The passphrase placeholder that the program's license code signs its requests with.</summary>
		private const string Passphrase = "Passphrase";

		private readonly string storeDir;
		private readonly object sync = new object();

		public LicenseService(string storeDir)
		{
			this.storeDir = storeDir;
			Directory.CreateDirectory(storeDir);
		}

		public string Prefix
		{
			get { return "/app/v2/activate.php"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8);
			string reason;
			string email = null, serial = null;
			if (context.Request.QueryString["action"] != "activate")
				reason = "Unknown action.";
			else if (string.IsNullOrEmpty(form["nonce"]) || form["authenticity"] != Md5(Passphrase + "-" + form["nonce"]))
				reason = "The request is not authentic.";
			else
			{
				try
				{
					XElement license = XElement.Parse(form["license"] ?? string.Empty);
					email = (string)license.Element("Client").Element("Email");
					serial = (string)license.Element("SerialKey");
					reason = (string)license.Element("Product").Element("Name") == form["productName"]
						? "This server activates no license."
						: "The license is for another product.";
				}
				catch (Exception ex)
				{
					reason = "The license cannot be read: " + ex.Message;
				}
			}

			lock (sync)
			{
				File.AppendAllText(Path.Combine(storeDir, "requests.log"),
					string.Join("\t", form["productName"], form["productVersion"], email, serial, reason) + Environment.NewLine);
			}
			XElement response = new XElement("LicenseResponse", new XElement("Valid", "false"), new XElement("Exception", reason));
			Program.Reply(context, 200, "text/xml", response.ToString());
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
