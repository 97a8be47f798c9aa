// Part of the stand-in web server (see Program.cs): reads a multipart/form-data request body, as
// the upload services of the stood-in servers receive it, into its form fields and files.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Dranefen.Stubs
{
	internal sealed class MultipartPart
	{
		public string Name;
		public string FileName;
		public byte[] Data;

		public string Text
		{
			get { return Encoding.UTF8.GetString(Data); }
		}
	}

	internal static class Multipart
	{
		public static List<MultipartPart> Parse(HttpListenerRequest request)
		{
			List<MultipartPart> parts = new List<MultipartPart>();
			string contentType = request.ContentType ?? "";
			int at = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
			if (at < 0)
				return parts;
			string boundary = contentType.Substring(at + 9).Split(';')[0].Trim().Trim('"');
			byte[] body = Program.ReadBody(request);
			byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
			byte[] headerEnd = Encoding.ASCII.GetBytes("\r\n\r\n");

			int start = IndexOf(body, delimiter, 0);
			while (start >= 0)
			{
				int partStart = start + delimiter.Length;
				// "--boundary--" closes the body
				if (partStart + 1 < body.Length && body[partStart] == '-' && body[partStart + 1] == '-')
					break;
				int next = IndexOf(body, delimiter, partStart);
				if (next < 0)
					break;
				int headersEnd = IndexOf(body, headerEnd, partStart);
				if (headersEnd < 0 || headersEnd > next)
					break;
				string headers = Encoding.UTF8.GetString(body, partStart, headersEnd - partStart);
				int dataStart = headersEnd + headerEnd.Length;
				int dataLength = Math.Max(0, next - 2 - dataStart);	// the CRLF before the delimiter ends the data
				MultipartPart part = new MultipartPart();
				part.Name = HeaderValue(headers, "name");
				part.FileName = HeaderValue(headers, "filename");
				part.Data = new byte[dataLength];
				Buffer.BlockCopy(body, dataStart, part.Data, 0, dataLength);
				parts.Add(part);
				start = next;
			}
			return parts;
		}

		/// <summary>Value of name="..." in the part's Content-Disposition header, or null.</summary>
		private static string HeaderValue(string headers, string key)
		{
			string marker = " " + key + "=\"";
			int at = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
			if (at < 0)
				marker = ";" + key + "=\"";
			at = headers.IndexOf(marker, StringComparison.OrdinalIgnoreCase);
			if (at < 0)
				return null;
			int from = at + marker.Length;
			int to = headers.IndexOf('"', from);
			return to < 0 ? null : headers.Substring(from, to - from);
		}

		private static int IndexOf(byte[] data, byte[] pattern, int from)
		{
			for (int i = from; i <= data.Length - pattern.Length; i++)
			{
				int j = 0;
				while (j < pattern.Length && data[i + j] == pattern[j])
					j++;
				if (j == pattern.Length)
					return i;
			}
			return -1;
		}
	}
}
