// Part of the stand-in web server (see Program.cs): stands in for the exception report address
// (appSettings "ExceptionReportUrl", set to http://127.0.0.1:<port>/exceptions/) to which
// 003 ExceptionReporter posts a report (form fields ProductId, UniqueId, UniqueProcessId,
// ExceptionType, Message, Details, OSVersion, CLRVersion, Time). A report needs its ExceptionType
// and Message; it is stored as <store>/<n>.txt, one "name: value" block per field, and the reply
// names the stored report.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace Dranefen.Stubs
{
	internal sealed class ExceptionReportService : IService
	{
		private readonly string storeDir;
		private int count;

		public ExceptionReportService(string storeDir)
		{
			this.storeDir = storeDir;
			Directory.CreateDirectory(storeDir);
			count = Directory.GetFiles(storeDir, "*.txt").Length;
		}

		public string Prefix
		{
			get { return "/exceptions/"; }
		}

		public void Handle(HttpListenerContext context, string path)
		{
			if (context.Request.HttpMethod != "POST")
			{
				Program.Reply(context, 405, "text/plain", "Reports are posted");
				return;
			}
			NameValueCollection form = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(Program.ReadBody(context.Request)), Encoding.UTF8);
			if (string.IsNullOrEmpty(form["ExceptionType"]) || form["Message"] == null)
			{
				Program.Reply(context, 400, "text/plain", "ExceptionType or Message missing");
				return;
			}
			StringBuilder report = new StringBuilder();
			foreach (string key in form.AllKeys)
				report.Append(key).Append(": ").AppendLine(form[key]);
			string name = Interlocked.Increment(ref count).ToString(CultureInfo.InvariantCulture) + ".txt";
			File.WriteAllText(Path.Combine(storeDir, name), report.ToString(), Encoding.UTF8);
			Program.Reply(context, 200, "text/plain", "Stored " + name);
		}
	}
}
