// Part of the stand-in web server (see Program.cs): stands in for the usage-statistics address of
// the program's services server, {ServicesBaseUrl}/UsageStatistics.aspx, to which
// 006 UsageStatisticsManager posts its report (form fields UniqueID, ProductID, Version,
// ReportedSince, Processes, Events). Every event record is checked; the accepted ones are added to
// <store>/<UniqueID>.log, one line each, and the reply is a StatisticsResult with one Response per
// event: Success, or Failed with the error code and message of a malformed record.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace Dranefen.Stubs
{
	internal sealed class UsageStatisticsService : IService
	{
		private readonly string storeDir;
		private readonly object sync = new object();

		public UsageStatisticsService(string storeDir)
		{
			this.storeDir = storeDir;
			Directory.CreateDirectory(storeDir);
		}

		public string Prefix
		{
			get { return "/app/UsageStatistics.aspx"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8);
			string uniqueId = form["UniqueID"];
			Guid parsedId;
			if (string.IsNullOrEmpty(uniqueId) || !Guid.TryParse(uniqueId, out parsedId))
			{
				Program.Reply(context, 400, "text/plain", "UniqueID missing or not a GUID");
				return;
			}

			// Processes: "process,yyyyMMddHHmmss" records separated by ';'.
			Dictionary<string, string> processes = new Dictionary<string, string>();
			foreach (string record in Split(form["Processes"]))
			{
				string[] fields = record.Split(',');
				if (fields.Length == 2)
					processes[fields[0]] = fields[1];
			}

			XElement responses = new XElement("Responses");
			List<string> accepted = new List<string>();
			foreach (string record in Split(form["Events"]))
			{
				string error = Check(record, processes);
				XElement response = new XElement("Response", new XElement("Status", error == null ? "Success" : "Failed"));
				if (error == null)
					accepted.Add(string.Format("{0}\t{1}\t{2}\t{3}", form["ProductID"], form["Version"], processes[record.Split(',')[0]], record));
				else
					response.Add(new XElement("Error", new XElement("Code", 400), new XElement("Message", error)));
				responses.Add(response);
			}

			lock (sync)
			{
				File.AppendAllLines(Path.Combine(storeDir, parsedId.ToString("D") + ".log"), accepted);
			}
			Program.Reply(context, 200, "text/xml", new XElement("StatisticsResult", responses).ToString());
		}

		/// <summary>
		/// An event is "process,yyyyMMddHHmmss,group,feature,action[,name=value]..." from a listed
		/// process, with URL-escaped names and values. Returns why it is refused, or null.
		/// </summary>
		private static string Check(string record, Dictionary<string, string> processes)
		{
			string[] fields = record.Split(',');
			if (fields.Length < 5)
				return "Too few fields: " + record;
			if (!processes.ContainsKey(fields[0]))
				return "Unknown process: " + fields[0];
			DateTime time;
			if (!DateTime.TryParseExact(fields[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
				return "Bad time: " + fields[1];
			int number;
			for (int i = 2; i < 5; i++)
			{
				if (!int.TryParse(fields[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
					return "Bad event number: " + fields[i];
			}
			for (int i = 5; i < fields.Length; i++)
			{
				if (fields[i].IndexOf('=') < 1)
					return "Bad parameter: " + fields[i];
			}
			return null;
		}

		private static IEnumerable<string> Split(string list)
		{
			return (list ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
