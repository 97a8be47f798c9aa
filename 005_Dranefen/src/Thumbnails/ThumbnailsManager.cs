using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using Dranefen.General;
using Dranefen.Imaging;

namespace Dranefen.Thumbnails
{
	/// <summary>
	/// The thumbnail cache: one PNG file per source path, size and frame in ThumbnailsFolder,
	/// made again when the source file is newer than its thumbnail. PNG keeps the 96 DPI of the
	/// thumbnail (Mono reads JPEGs it wrote back with 0 DPI, which ThumbnailCreator cannot scale).
	/// </summary>
	public static class ThumbnailsManager
	{
		private static readonly object syncObject = new object();
		private static ThumbnailQuality thumbnailsQuality = ThumbnailQuality.Size256;

		/// <summary>
		/// The folder holding the cached thumbnails (created when first asked for).
		/// </summary>
		public static string ThumbnailsFolder
		{
			get
			{
				string folder = Path.Combine(Globals.CustomLocalAppData, "Thumbnails");
				Directory.CreateDirectory(folder);
				return folder;
			}
		}

		/// <summary>
		/// Cached thumbnails are stored no larger than this many pixels on each side.
		/// </summary>
		public static ThumbnailQuality ThumbnailsQuality
		{
			get { return thumbnailsQuality; }
			set { thumbnailsQuality = value; }
		}

		public static ThumbnailData GetThumbnail(string path, Size size)
		{
			return GetThumbnail(path, size, 0);
		}

		/// <summary>
		/// Returns the cache record of the thumbnail; ProcessedNow tells whether its file was
		/// made by this call.
		/// </summary>
		public static ThumbnailData GetThumbnail(string path, Size size, int frame)
		{
			FileInfo source = new FileInfo(path);
			ThumbnailData data = new ThumbnailData(source, size, frame);
			string thumbnailPath = data.ThumbnailPath;
			lock (syncObject)
			{
				if (File.Exists(thumbnailPath) && File.GetLastWriteTime(thumbnailPath) >= source.LastWriteTime)
				{
					return data;
				}

				int limit = (int)thumbnailsQuality;
				Size storedSize = new Size(Math.Min(size.Width, limit), Math.Min(size.Height, limit));
				using (Bitmap thumbnail = ThumbnailCreator.FromFile(path, new ThumbnailAttributes(storedSize, ThumbnailFitTypes.ProportionalFit), frame))
				{
					if (thumbnail == null)
					{
						return data;
					}
					thumbnail.Save(thumbnailPath, ImagingHelpers.GetCodecFromFormat(ImageFormat.Png), null);
				}
				data.ProcessedNow = true;
			}
			return data;
		}
	}
}
