// Stand-in for the outside web servers that the program calls (so far the Box.net REST, sign-in,
// upload and download addresses, the usage-statistics report, the SMTP provider lookup, the
// update files and the exception reports). It is not part of the product: runs and tests point
// the program's appSettings addresses at it. Each service lives in its own file and answers the
// requests under its path prefix, doing the real work on a store folder.
//
// Start: mono stubs/bin/Debug/net48/Stubs.exe <port> <store folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Dranefen.Stubs
{
	/// <summary>One stood-in service: answers every request whose path starts with Prefix.</summary>
	internal interface IService
	{
		string Prefix { get; }
		void Handle(HttpListenerContext context, string path);
	}

	internal static class Program
	{
		private static List<IService> services;

		private static int Main(string[] args)
		{
			if (args.Length < 2)
			{
				Console.Error.WriteLine("Usage: Stubs.exe <port> <store folder>");
				return 2;
			}
			int port = int.Parse(args[0]);
			string store = Path.GetFullPath(args[1]);
			Directory.CreateDirectory(store);

			services = new List<IService>
			{
				new BoxNetService(Path.Combine(store, "boxnet")),
				new UsageStatisticsService(Path.Combine(store, "usage")),
				new SmtpProvidersService(),
				new UpdateService(Path.Combine(store, "updates")),
				new FlickrService(Path.Combine(store, "flickr")),
				new LicenseService(Path.Combine(store, "license")),
				new RecommendationService(Path.Combine(store, "recommendations")),
				new ExceptionReportService(Path.Combine(store, "exceptions")),
			};

			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
			listener.Start();
			Console.WriteLine("Stand-in listening on http://127.0.0.1:{0}/, store {1}", port, store);
			foreach (IService service in services)
				Console.WriteLine("  {0}", service.Prefix);

			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(Dispatch, context);
			}
		}

		private static void Dispatch(object state)
		{
			HttpListenerContext context = (HttpListenerContext)state;
			string path = context.Request.Url.AbsolutePath;
			Console.WriteLine("{0} {1}", context.Request.HttpMethod, context.Request.Url.PathAndQuery);
			try
			{
				IService service = services.Find(s => path.StartsWith(s.Prefix, StringComparison.OrdinalIgnoreCase));
				if (service == null)
					Reply(context, 404, "text/plain", "No stood-in service at " + path);
				else
					service.Handle(context, Uri.UnescapeDataString(path.Substring(service.Prefix.Length)));
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				try { Reply(context, 500, "text/plain", ex.Message); } catch { }
			}
		}

		/// <summary>Sends the whole reply and closes the response.</summary>
		internal static void Reply(HttpListenerContext context, int status, string contentType, byte[] body)
		{
			HttpListenerResponse response = context.Response;
			response.StatusCode = status;
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}

		internal static void Reply(HttpListenerContext context, int status, string contentType, string body)
		{
			Reply(context, status, contentType + "; charset=utf-8", Encoding.UTF8.GetBytes(body));
		}

		internal static byte[] ReadBody(HttpListenerRequest request)
		{
			using (MemoryStream memory = new MemoryStream())
			{
				request.InputStream.CopyTo(memory);
				return memory.ToArray();
			}
		}
	}
}
