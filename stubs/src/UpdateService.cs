// Part of the stand-in web server (see Program.cs): stands in for the update server of the
// program's services server, {ServicesBaseUrl}/UpdateFiles/, that 012 UpdateInfoManager,
// UpdateWizard and UpdateManager read with plain GETs. It serves the files of a folder laid out
// as the server's:
//   <folder>/<Product>/LatestUpdates.xml       the releases (//ReleaseDetails{VersionNumber, Stage}),
//   <folder>/<Product>/<a.b.c.d>               the ProductVersion XML of each version,
//   <folder>/<Product>/<DownloadPath>/<Name>   the files of an update, and any installer,
// where <Product> is the product name without spaces. When a product folder has no
// LatestUpdates.xml, the list is made from its ProductVersion files: every version with its
// stage, oldest first, so the newest comes last as UpdateInfoManager expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class UpdateService : IService
	{
		private readonly string folder;

		public UpdateService(string folder)
		{
			this.folder = folder;
			Directory.CreateDirectory(folder);
		}

		public string Prefix
		{
			get { return "/app/UpdateFiles/"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			string[] segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (segments.Length == 0 || segments.Any(s => s == ".." || s == "."))
			{
				Program.Reply(context, 404, "text/plain", "No update file at " + path);
				return;
			}
			string file = Path.Combine(folder, Path.Combine(segments));
			if (File.Exists(file))
				Program.Reply(context, 200, ContentType(file), File.ReadAllBytes(file));
			else if (segments.Length == 2 && segments[1] == "LatestUpdates.xml" && Directory.Exists(Path.GetDirectoryName(file)))
				Program.Reply(context, 200, "text/xml", LatestUpdates(Path.GetDirectoryName(file)));
			else
				Program.Reply(context, 404, "text/plain", "No update file at " + path);
		}

		private static string ContentType(string file)
		{
			Version version;
			if (Path.GetExtension(file) == ".xml" || Version.TryParse(Path.GetFileName(file), out version))
				return "text/xml";
			return "application/octet-stream";
		}

		/// <summary>The releases of a product folder, from its ProductVersion files.</summary>
		private static string LatestUpdates(string productFolder)
		{
			List<Tuple<Version, string>> releases = new List<Tuple<Version, string>>();
			foreach (string file in Directory.GetFiles(productFolder))
			{
				Version version;
				if (!Version.TryParse(Path.GetFileName(file), out version))
					continue;
				XElement stage = XDocument.Load(file).Root.Element("Stage");
				releases.Add(Tuple.Create(version, stage == null ? "Undefined" : stage.Value));
			}
			return new XElement("LatestUpdates", releases.OrderBy(r => r.Item1).Select(r =>
				new XElement("ReleaseDetails",
					new XElement("VersionNumber", r.Item1.ToString()),
					new XElement("Stage", r.Item2)))).ToString();
		}
	}
}
