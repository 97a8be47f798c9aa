// Part of the stand-in web server (see Program.cs): stands in for the SMTP provider lookup of the
// program's services server, {ServicesBaseUrl}/SmtpProviders.aspx, which 006 SmtpProvidersList
// posts a keyword to. It holds a list of public mail providers and their outgoing-server settings
// and answers with the ones whose name, country or server contains the keyword (all for an empty
// keyword), as the <knownproviders> XML that 005 SmtpProviders reads.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class SmtpProvidersService : IService
	{
		private sealed class Provider
		{
			public string Name, Country, Homepage, Description, Remarks, Host;
			public int Port;
			public bool Ssl;

			public Provider(string name, string country, string homepage, string host, int port, bool ssl, string description, string remarks)
			{
				Name = name; Country = country; Homepage = homepage; Host = host; Port = port; Ssl = ssl;
				Description = description; Remarks = remarks;
			}
		}

		private static readonly Provider[] Providers =
		{
			new Provider("Gmail", "United States", "https://mail.google.com", "smtp.gmail.com", 587, true, "Google mail.", "Needs an app password when two-step sign-in is on."),
			new Provider("Outlook.com", "United States", "https://outlook.live.com", "smtp-mail.outlook.com", 587, true, "Microsoft mail (also Hotmail and Live).", "Sign in with the whole address."),
			new Provider("Yahoo Mail", "United States", "https://mail.yahoo.com", "smtp.mail.yahoo.com", 465, true, "Yahoo mail.", "Needs an app password."),
			new Provider("iCloud Mail", "United States", "https://www.icloud.com/mail", "smtp.mail.me.com", 587, true, "Apple mail.", "Needs an app-specific password."),
			new Provider("AOL Mail", "United States", "https://mail.aol.com", "smtp.aol.com", 465, true, "AOL mail.", ""),
			new Provider("GMX", "Germany", "https://www.gmx.net", "mail.gmx.net", 587, true, "GMX mail.", "Sending by SMTP must be turned on in the web mail settings."),
			new Provider("WEB.DE", "Germany", "https://web.de", "smtp.web.de", 587, true, "WEB.DE mail.", "Sending by SMTP must be turned on in the web mail settings."),
			new Provider("T-Online", "Germany", "https://www.t-online.de", "securesmtp.t-online.de", 465, true, "Telekom mail.", "Needs the separate mail password."),
			new Provider("Zoho Mail", "India", "https://www.zoho.com/mail", "smtp.zoho.com", 465, true, "Zoho mail.", ""),
			new Provider("Yandex Mail", "Russia", "https://mail.yandex.com", "smtp.yandex.com", 465, true, "Yandex mail.", "Needs an app password."),
			new Provider("Mail.com", "United States", "https://www.mail.com", "smtp.mail.com", 587, true, "Mail.com mail.", ""),
			new Provider("Fastmail", "Australia", "https://www.fastmail.com", "smtp.fastmail.com", 465, true, "Fastmail mail.", "Needs an app password."),
			new Provider("Orange", "France", "https://www.orange.fr", "smtp.orange.fr", 465, true, "Orange mail.", ""),
			new Provider("Libero", "Italy", "https://www.libero.it", "smtp.libero.it", 465, true, "Libero mail.", ""),
		};

		public string Prefix
		{
			get { return "/app/SmtpProviders.aspx"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8);
			string keyword = (form["keyword"] ?? string.Empty).Trim();

			XElement list = new XElement("providers",
				Providers.Where(p => Matches(p, keyword)).Select(p =>
					new XElement("provider", new XAttribute("name", p.Name),
						new XElement("country", p.Country),
						new XElement("homepage", p.Homepage),
						new XElement("description", p.Description),
						new XElement("remarks", p.Remarks),
						new XElement("configuration",
							new XElement("host", p.Host),
							new XElement("port", p.Port),
							new XElement("ssl", p.Ssl ? "true" : "false")))));
			Program.Reply(context, 200, "text/xml", new XElement("knownproviders", list).ToString());
		}

		private static bool Matches(Provider provider, string keyword)
		{
			return keyword.Length == 0
				|| provider.Name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0
				|| provider.Country.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0
				|| provider.Host.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
		}
	}
}
