using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;

using Dranefen.General.Networking;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Uploads one file into a folder as a multipart/form-data POST to
	/// {upload address}{mode}/{auth token}/{folder id}, reporting the bytes sent as it goes.
	/// </summary>
	public class BoxNetFileUploader
	{
		private const int ChunkSize = 16384;

		private BoxNetConnector _connector;
		private Stream _stream;
		private string _fileName;
		private UploadMode _mode;
		private string _folderId;
		private bool _share;

		/// <param name="share">True shares the uploaded file publicly (the form's "share" field).</param>
		public BoxNetFileUploader(BoxNetConnector connector, Stream stream, string fileName, UploadMode mode, string folderId, bool share)
		{
			_connector = connector;
			_stream = stream;
			_fileName = fileName;
			_mode = mode;
			_folderId = folderId;
			_share = share;
		}

		/// <summary>
		/// Raised after each chunk of the file is sent, on the uploading thread.
		/// </summary>
		public event EventHandler<TransferProgressEventArgs> UploadProgress;

		/// <summary>
		/// Id the service gave the uploaded file (after UploadPhotoAndWait).
		/// </summary>
		public long UploadedFileId { get; private set; }

		/// <summary>
		/// Sends the file from the stream's current position to its end and waits for the reply;
		/// a status other than "upload_ok" throws BoxNetException.
		/// </summary>
		public void UploadPhotoAndWait()
		{
			string url = (ConfigurationManager.AppSettings["BoxNetUploadUrl"] ?? "https://upload.box.net/api/1.0/")
				+ _mode.ToString().ToLowerInvariant() + "/" + _connector.AuthToken + "/" + _folderId;
			string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
			byte[] head = Encoding.UTF8.GetBytes(
				"--" + boundary + "\r\nContent-Disposition: form-data; name=\"share\"\r\n\r\n" + (_share ? "1" : "0") + "\r\n" +
				"--" + boundary + "\r\nContent-Disposition: form-data; name=\"new_file0\"; filename=\"" + _fileName + "\"\r\n" +
				"Content-Type: application/octet-stream\r\n\r\n");
			byte[] tail = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
			long total = _stream.Length - _stream.Position;

			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			request.Method = "POST";
			request.ContentType = "multipart/form-data; boundary=" + boundary;
			request.ContentLength = head.Length + total + tail.Length;
			// unbuffered, so the progress follows the bytes actually sent
			request.AllowWriteStreamBuffering = false;
			request.UserAgent = _connector.UserAgents;
			if (_connector.Proxy != null)
				request.Proxy = _connector.Proxy;
			request.Timeout = _connector.HttpTimeout;
			request.ReadWriteTimeout = _connector.HttpTimeout;
			request.KeepAlive = false;

			using (Stream body = request.GetRequestStream())
			{
				body.Write(head, 0, head.Length);
				byte[] buffer = new byte[ChunkSize];
				long sent = 0;
				Stopwatch watch = Stopwatch.StartNew();
				int read;
				while ((read = _stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					body.Write(buffer, 0, read);
					sent += read;
					if (UploadProgress != null)
						UploadProgress(this, new TransferProgressEventArgs(sent, total, (float)(sent / Math.Max(watch.Elapsed.TotalSeconds, 0.001))));
				}
				body.Write(tail, 0, tail.Length);
			}

			string reply;
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				reply = reader.ReadToEnd();
			}

			UploadResponse result = (UploadResponse)BoxNetConnector.Deserialize(reply, typeof(UploadResponse));
			if (result.Status != "upload_ok")
				throw new BoxNetException(result.Status);
			if (result.Files != null && result.Files.Length > 0)
				UploadedFileId = result.Files[0].Id;
		}
	}
}
