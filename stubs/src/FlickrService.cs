// Part of the stand-in web server (see Program.cs): stands in for the Flickr photo service that
// 004_FlickrServices calls. Under /flickr/ it serves
//   services/upload/    the multipart upload of FlickrPhotoUploader (a new photo),
//   services/replace/   its multipart replace of a photo (pro accounts only),
//   services/rest/      the REST calls of FlickrConnector (flickr.people.getUploadStatus,
//                       flickr.photos.getInfo),
//   photos/{id}.jpg     a stored photo, as FlickrPhotoDownloader fetches it.
// Each call is checked as the service does: a known api_key, the auth_token of one of its users,
// and api_sig = md5(shared secret + every other parameter's name and value, sorted by name).
// The accounts are read from <store>/accounts.txt, one per line, tab-separated:
//   api_key  shared_secret  auth_token  user name  pro (1 or 0)
// which whoever starts the stand-in writes (on the real service the key comes from registering
// the application and the token from the user's sign-in). Each photo is kept as
// <store>/photos/<id>.jpg with its details (owner, title, description, tags, privacy, dates) in
// <store>/photos/<id>.xml.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class FlickrService : IService
	{
		private sealed class Account
		{
			public string ApiKey, Secret, Token, UserName, UserId;
			public bool Pro;
		}

		private const long FreeMonthlyBytes = 100L * 1024 * 1024;

		private readonly string storeDir;
		private readonly string photosDir;
		private readonly object sync = new object();

		public FlickrService(string storeDir)
		{
			this.storeDir = storeDir;
			photosDir = Path.Combine(storeDir, "photos");
			Directory.CreateDirectory(photosDir);
		}

		public string Prefix
		{
			get { return "/flickr/"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			lock (sync)
			{
				string trimmed = path.TrimEnd('/');
				Match photo = Regex.Match(path, @"^photos/(\d+)\.jpg$");
				if (trimmed == "services/upload")
					Upload(context, false);
				else if (trimmed == "services/replace")
					Upload(context, true);
				else if (trimmed == "services/rest")
					Rest(context);
				else if (photo.Success)
					Download(context, photo.Groups[1].Value);
				else
					Program.Reply(context, 404, "text/plain", "Unknown Flickr address: " + path);
			}
		}

		#region Upload and replace

		private void Upload(HttpListenerContext context, bool replace)
		{
			List<MultipartPart> parts = Multipart.Parse(context.Request);
			NameValueCollection fields = new NameValueCollection();
			foreach (MultipartPart part in parts.Where(p => p.FileName == null))
				fields[part.Name] = part.Text;
			MultipartPart photo = parts.FirstOrDefault(p => p.Name == "photo" && p.FileName != null);

			Account account;
			XElement error = Authenticate(fields, out account);
			if (error != null)
			{
				Fail(context, error);
				return;
			}
			if (photo == null)
			{
				Fail(context, Error(2, "No photo specified"));
				return;
			}
			if (photo.Data.Length == 0)
			{
				Fail(context, Error(4, "Filesize was zero"));
				return;
			}
			if (!IsImage(photo.Data))
			{
				Fail(context, Error(5, "Filetype was not recognised"));
				return;
			}

			XElement details;
			if (replace)
			{
				string id = fields["photo_id"] ?? "";
				details = LoadDetails(id);
				if (details == null || (string)details.Attribute("owner") != account.UserId)
				{
					Fail(context, Error(1, "Photo not found"));
					return;
				}
				if (!account.Pro)
				{
					Fail(context, Error(7, "Not a pro account"));
					return;
				}
				details.SetAttributeValue("secret", NewSecret());
				details.SetAttributeValue("originalsecret", NewSecret());
				details.SetAttributeValue("lastupdate", Now());
			}
			else
			{
				details = new XElement("photo",
					new XAttribute("id", NextId()),
					new XAttribute("owner", account.UserId),
					new XAttribute("secret", NewSecret()),
					new XAttribute("originalsecret", NewSecret()),
					new XAttribute("dateuploaded", Now()),
					new XAttribute("lastupdate", Now()),
					new XAttribute("ispublic", Flag(fields["is_public"], 1)),
					new XAttribute("isfriend", Flag(fields["is_friend"], 0)),
					new XAttribute("isfamily", Flag(fields["is_family"], 0)),
					new XElement("title", fields["title"] ?? ""),
					new XElement("description", fields["description"] ?? ""),
					new XElement("tags", SplitTags(fields["tags"]).Select(t => new XElement("tag", new XAttribute("raw", t), Normalize(t)))));
			}

			string photoId = (string)details.Attribute("id");
			File.WriteAllBytes(Path.Combine(photosDir, photoId + ".jpg"), photo.Data);
			details.SetAttributeValue("size", photo.Data.Length);
			details.Save(Path.Combine(photosDir, photoId + ".xml"));

			XElement result = new XElement("photoid", photoId);
			if (replace)
				result.Add(new XAttribute("secret", (string)details.Attribute("secret")), new XAttribute("originalsecret", (string)details.Attribute("originalsecret")));
			Program.Reply(context, 200, "text/xml", new XElement("rsp", new XAttribute("stat", "ok"), result).ToString());
		}

		private static string Flag(string value, int missing)
		{
			return value == "0" || value == "1" ? value : missing.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>Tags are separated by spaces; a quoted phrase is one tag.</summary>
		private static IEnumerable<string> SplitTags(string tags)
		{
			foreach (Match match in Regex.Matches(tags ?? "", "\"([^\"]*)\"|(\\S+)"))
			{
				string tag = match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value;
				if (tag.Trim().Length > 0)
					yield return tag;
			}
		}

		/// <summary>The service's form of a tag: lower case, letters and digits only.</summary>
		private static string Normalize(string tag)
		{
			return new string(tag.ToLowerInvariant().Where(char.IsLetterOrDigit).ToArray());
		}

		private static bool IsImage(byte[] data)
		{
			byte[][] signatures =
			{
				new byte[] { 0xFF, 0xD8 },							// JPEG
				new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' },
				new byte[] { (byte)'G', (byte)'I', (byte)'F', (byte)'8' },
				new byte[] { (byte)'B', (byte)'M' },
				new byte[] { (byte)'I', (byte)'I', 42, 0 },			// TIFF, little-endian
				new byte[] { (byte)'M', (byte)'M', 0, 42 },			// TIFF, big-endian
			};
			return signatures.Any(s => data.Length >= s.Length && s.Select((b, i) => data[i] == b).All(x => x));
		}

		private string NextId()
		{
			long last = Directory.GetFiles(photosDir, "*.xml")
				.Select(f => long.Parse(Path.GetFileNameWithoutExtension(f), CultureInfo.InvariantCulture))
				.DefaultIfEmpty(1000000).Max();
			return (last + 1).ToString(CultureInfo.InvariantCulture);
		}

		private XElement LoadDetails(string id)
		{
			string file = Path.Combine(photosDir, id + ".xml");
			return Regex.IsMatch(id, @"^\d+$") && File.Exists(file) ? XElement.Load(file) : null;
		}

		#endregion

		#region REST

		private void Rest(HttpListenerContext context)
		{
			NameValueCollection parameters = HttpUtility.ParseQueryString(context.Request.Url.Query, Encoding.UTF8);
			if (context.Request.HttpMethod == "POST" && (context.Request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded"))
				parameters.Add(HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8));

			Account account;
			XElement error = Authenticate(parameters, out account);
			if (error != null)
			{
				Fail(context, error);
				return;
			}

			string method = parameters["method"];
			switch (method)
			{
				case "flickr.people.getUploadStatus":
					Program.Reply(context, 200, "text/xml", new XElement("rsp", new XAttribute("stat", "ok"), UploadStatus(account)).ToString());
					break;
				case "flickr.photos.getInfo":
					XElement details = LoadDetails(parameters["photo_id"] ?? "");
					// A private photo is seen by its owner only.
					if (details == null || ((string)details.Attribute("ispublic") != "1" && (string)details.Attribute("owner") != account.UserId))
						Fail(context, Error(1, "Photo not found"));
					else
						Program.Reply(context, 200, "text/xml", new XElement("rsp", new XAttribute("stat", "ok"), PhotoInfo(details, context.Request.Url)).ToString());
					break;
				default:
					Fail(context, Error(112, "Method \"" + method + "\" not found"));
					break;
			}
		}

		/// <summary>
		/// The user's limits and what the photos uploaded this month use of them; a pro account
		/// has no bandwidth limit and unlimited sets.
		/// </summary>
		private XElement UploadStatus(Account account)
		{
			DateTime monthStart = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1, 0, 0, 0, DateTimeKind.Utc);
			long used = Directory.GetFiles(photosDir, "*.xml").Select(XElement.Load)
				.Where(p => (string)p.Attribute("owner") == account.UserId && FromUnix((string)p.Attribute("lastupdate")) >= monthStart)
				.Sum(p => (long)p.Attribute("size"));
			long max = account.Pro ? int.MaxValue : FreeMonthlyBytes;
			long remaining = Math.Max(0, max - used);
			long fileMax = (account.Pro ? 20L : 10L) * 1024 * 1024;
			return new XElement("user",
				new XAttribute("id", account.UserId),
				new XAttribute("ispro", account.Pro ? 1 : 0),
				new XElement("username", account.UserName),
				new XElement("bandwidth",
					new XAttribute("max", max), new XAttribute("maxbytes", max), new XAttribute("maxkb", max / 1024),
					new XAttribute("used", used), new XAttribute("usedbytes", used), new XAttribute("usedkb", used / 1024),
					new XAttribute("remainingbytes", remaining), new XAttribute("remainingkb", remaining / 1024),
					new XAttribute("unlimited", account.Pro ? 1 : 0)),
				new XElement("filesize", new XAttribute("max", fileMax), new XAttribute("maxbytes", fileMax), new XAttribute("maxkb", fileMax / 1024)),
				new XElement("sets", new XAttribute("created", 0), new XAttribute("remaining", account.Pro ? "lots" : "3")));
		}

		/// <summary>
		/// A stored photo's details in the form of the service's photos.getInfo reply: the owner, the
		/// title, description and tags as uploaded, who may see it, its dates, and as its page the
		/// address the stand-in serves the photo at.
		/// </summary>
		private XElement PhotoInfo(XElement details, Uri requestUrl)
		{
			string owner = (string)details.Attribute("owner");
			Account account = LoadAccounts().FirstOrDefault(a => a.UserId == owner);
			string id = (string)details.Attribute("id");
			XElement tags = details.Element("tags") ?? new XElement("tags");
			return new XElement("photo",
				new XAttribute("id", id),
				new XAttribute("secret", (string)details.Attribute("secret")),
				new XAttribute("originalsecret", (string)details.Attribute("originalsecret")),
				new XAttribute("originalformat", "jpg"),
				new XAttribute("dateuploaded", (string)details.Attribute("dateuploaded")),
				new XElement("owner", new XAttribute("nsid", owner), new XAttribute("username", account == null ? "" : account.UserName)),
				new XElement("title", (string)details.Element("title")),
				new XElement("description", (string)details.Element("description")),
				new XElement("visibility", details.Attributes().Where(a => a.Name.LocalName.StartsWith("is"))),
				new XElement("dates", new XAttribute("posted", (string)details.Attribute("dateuploaded")), new XAttribute("lastupdate", (string)details.Attribute("lastupdate"))),
				new XElement("tags", tags.Elements("tag").Select(t => new XElement("tag", new XAttribute("author", owner), t.Attribute("raw"), t.Value))),
				new XElement("urls", new XElement("url", new XAttribute("type", "photopage"), new Uri(requestUrl, "/flickr/photos/" + id + ".jpg").ToString())));
		}

		#endregion

		#region Download

		private void Download(HttpListenerContext context, string id)
		{
			string file = Path.Combine(photosDir, id + ".jpg");
			if (File.Exists(file))
				Program.Reply(context, 200, "image/jpeg", File.ReadAllBytes(file));
			else
				Program.Reply(context, 404, "text/plain", "No photo " + id);
		}

		#endregion

		#region Accounts and signatures

		/// <summary>
		/// Checks the key, the signature and the token; null when they hold, else the service's error.
		/// </summary>
		private XElement Authenticate(NameValueCollection parameters, out Account account)
		{
			account = null;
			List<Account> accounts = LoadAccounts();
			string apiKey = parameters["api_key"];
			Account application = accounts.FirstOrDefault(a => a.ApiKey == apiKey);
			if (application == null)
				return Error(100, "Invalid API Key (Key not found)");
			string signature = parameters["api_sig"];
			if (string.IsNullOrEmpty(signature))
				return Error(97, "Missing signature");
			if (!string.Equals(signature, Sign(application.Secret, parameters), StringComparison.OrdinalIgnoreCase))
				return Error(96, "Invalid signature");
			string token = parameters["auth_token"];
			account = accounts.FirstOrDefault(a => a.ApiKey == apiKey && a.Token == token);
			if (account == null)
				return Error(98, "Invalid auth token");
			return null;
		}

		private static string Sign(string secret, NameValueCollection parameters)
		{
			StringBuilder text = new StringBuilder(secret);
			foreach (string name in parameters.AllKeys.Where(k => k != null && k != "api_sig").OrderBy(k => k, StringComparer.Ordinal))
				text.Append(name).Append(parameters[name]);
			using (MD5 md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString())).Select(b => b.ToString("x2")));
		}

		private List<Account> LoadAccounts()
		{
			string file = Path.Combine(storeDir, "accounts.txt");
			if (!File.Exists(file))
				return new List<Account>();
			return File.ReadAllLines(file)
				.Select(line => line.Split('\t'))
				.Where(f => f.Length >= 5 && !f[0].StartsWith("#"))
				.Select(f => new Account { ApiKey = f[0], Secret = f[1], Token = f[2], UserName = f[3], Pro = f[4].Trim() == "1", UserId = UserId(f[3]) })
				.ToList();
		}

		/// <summary>The user's NSID, made from the name so it stays the same between runs.</summary>
		private static string UserId(string userName)
		{
			using (MD5 md5 = MD5.Create())
			{
				uint number = BitConverter.ToUInt32(md5.ComputeHash(Encoding.UTF8.GetBytes(userName)), 0);
				return (number % 100000000).ToString("D8", CultureInfo.InvariantCulture) + "@N00";
			}
		}

		#endregion

		private static XElement Error(int code, string message)
		{
			return new XElement("err", new XAttribute("code", code), new XAttribute("msg", message));
		}

		private static void Fail(HttpListenerContext context, XElement error)
		{
			Program.Reply(context, 200, "text/xml", new XElement("rsp", new XAttribute("stat", "fail"), error).ToString());
		}

		private static string NewSecret()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 10);
		}

		private static string Now()
		{
			return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
		}

		private static DateTime FromUnix(string seconds)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(long.Parse(seconds, CultureInfo.InvariantCulture));
		}
	}
}
