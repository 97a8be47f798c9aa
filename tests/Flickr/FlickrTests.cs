using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Dranefen.FlickrServices;
using Xunit;

namespace Dranefen.Tests
{
	/// <summary>
	/// Upload, replace and cached download through 004's classes against the stand-in web server
	/// (started by BoxNetStandIn, which also serves the Flickr addresses under /flickr/). The
	/// stand-in's accounts: application "key"/"secret", a free user and a pro user.
	/// </summary>
	public class FlickrTests : IClassFixture<BoxNetStandIn>
	{
		private readonly string store;
		private readonly string photosUrl;

		public FlickrTests(BoxNetStandIn standIn)
		{
			store = Path.Combine(standIn.Store, "flickr");
			Directory.CreateDirectory(store);
			File.WriteAllLines(Path.Combine(store, "accounts.txt"), new[] { "key\tsecret\tfree-token\tfree user\t0", "key\tsecret\tpro-token\tpro user\t1" });
			string flickr = new Uri(new Uri(standIn.Url), "/flickr/").ToString();
			AppSettingsOverride.Set("FlickrRestUrl", flickr + "services/rest/");
			AppSettingsOverride.Set("FlickrUploadUrl", flickr + "services/upload/");
			AppSettingsOverride.Set("FlickrReplaceUrl", flickr + "services/replace/");
			photosUrl = flickr + "photos/";
		}

		/// <summary>A JPEG of random pixels, large enough to go out in several chunks.</summary>
		private static byte[] NoisyJpeg(int seed)
		{
			Random random = new Random(seed);
			using (Bitmap bitmap = new Bitmap(160, 160))
			using (MemoryStream stream = new MemoryStream())
			{
				for (int y = 0; y < bitmap.Height; y++)
					for (int x = 0; x < bitmap.Width; x++)
						bitmap.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
				bitmap.Save(stream, ImageFormat.Jpeg);
				return stream.ToArray();
			}
		}

		[Fact]
		public void UploadsPhotoWithDetailsAndProgressThenReplacesItForProAccount()
		{
			FlickrConnector connector = new FlickrConnector("key", "secret", "pro-token");
			byte[] photo = NoisyJpeg(1);
			FlickrPhotoUploader uploader = new FlickrPhotoUploader(connector, new MemoryStream(photo), "Lake", "Evening at the lake", "water \"blue sky\"", 0, 1, 0);
			List<TransferProgressEventArgs> progress = new List<TransferProgressEventArgs>();
			string failure = null;
			uploader.UploadProgress += (sender, e) => progress.Add(e);
			uploader.UploadFailed += (sender, e) => failure = e.Error.Message;
			uploader.UploadPhotoAndWait();

			Assert.Null(failure);
			string id = uploader.ReturnedPhotoId;
			Assert.NotNull(id);
			Assert.True(progress.Count > 1);
			Assert.Equal(progress.Last().TotalBytes, progress.Last().CurrentByte);
			XElement details = XElement.Load(Path.Combine(store, "photos", id + ".xml"));
			Assert.Equal("Lake", (string)details.Element("title"));
			Assert.Equal("Evening at the lake", (string)details.Element("description"));
			Assert.Equal(new[] { "water", "blue sky" }, details.Element("tags").Elements().Select(t => (string)t.Attribute("raw")));
			Assert.Equal(new[] { "0", "1", "0" }, new[] { "ispublic", "isfriend", "isfamily" }.Select(a => (string)details.Attribute(a)));
			Assert.Equal(photo, File.ReadAllBytes(Path.Combine(store, "photos", id + ".jpg")));

			Assert.Equal(1, connector.AccountDetails.IsPro);
			byte[] newer = NoisyJpeg(2);
			Assert.Equal(id, FlickrPhotoUploader.UploadPhoto(connector, new MemoryStream(newer), id));
			Assert.Equal(newer, File.ReadAllBytes(Path.Combine(store, "photos", id + ".jpg")));
		}

		[Fact]
		public void DownloadsPhotoWithProgressIntoTheCacheAndServesItFromThereNextTime()
		{
			FlickrConnector connector = new FlickrConnector("key", "secret", "free-token");
			connector.CachingFolder = Path.Combine(Path.GetTempPath(), "flickr-cache-" + Guid.NewGuid().ToString("N"));
			byte[] photo = NoisyJpeg(3);
			string id = FlickrPhotoUploader.UploadPhoto(connector, new MemoryStream(photo), "Tree", null, null, 1, 1, 1);
			string url = photosUrl + id + ".jpg";

			FlickrPhotoDownloader first = new FlickrPhotoDownloader(connector, id, url, CachingModes.Custom);
			List<TransferProgressEventArgs> progress = new List<TransferProgressEventArgs>();
			first.DownloadProgress += (sender, e) => progress.Add(e);
			first.DownloadPhotoAndWait();

			Assert.Equal(photo, ((MemoryStream)first.DownloadedPhotoStream).ToArray());
			Assert.Equal(photo.Length, progress.Last().CurrentByte);
			Assert.Equal(photo.Length, progress.Last().TotalBytes);
			// The cache file is written on a pool thread.
			for (int i = 0; i < 100 && Directory.GetFiles(connector.CachingFolder, "*.cache").Length == 0; i++)
				Thread.Sleep(100);
			Assert.Single(Directory.GetFiles(connector.CachingFolder, "*.cache"));

			// With the photo gone from the server, only the cache can give it.
			File.Delete(Path.Combine(store, "photos", id + ".jpg"));
			FlickrPhotoDownloader second = new FlickrPhotoDownloader(connector, id, url, CachingModes.Custom);
			int secondProgress = 0;
			second.DownloadProgress += (sender, e) => secondProgress++;
			second.DownloadPhotoAndWait();

			Assert.Equal(photo, ((MemoryStream)second.DownloadedPhotoStream).ToArray());
			Assert.Equal(0, secondProgress);
			Assert.Equal(new Size(160, 160), second.DownloadedPhoto.Size);
		}

		// A download that fails or is aborted ends like any other, so the downloader can be used
		// again; one that is not cached is read from its first byte.
		[Fact]
		public void EndsFailedAndAbortedDownloadsAndGivesAnUncachedOneFromItsStart()
		{
			FlickrConnector connector = new FlickrConnector("key", "secret", "free-token");
			string id = FlickrPhotoUploader.UploadPhoto(connector, new MemoryStream(NoisyJpeg(4)), "Field", null, null, 1, 1, 1);
			string url = photosUrl + id + ".jpg";

			FlickrPhotoDownloader missing = new FlickrPhotoDownloader(connector, id, photosUrl + "missing.jpg", CachingModes.None);
			int finished = 0;
			missing.DownloadFinished += (sender, e) => finished++;
			missing.DownloadPhotoAndWait();
			missing.DownloadPhotoAndWait();
			Assert.Equal(2, finished);
			Assert.Null(missing.DownloadedPhotoStream);

			// A URL that can't be requested fails at once, every time, and not as a transfer still running.
			FlickrPhotoDownloader malformed = new FlickrPhotoDownloader(connector, id, "http://[bad", CachingModes.None);
			Assert.ThrowsAny<UriFormatException>(() => malformed.DownloadPhotoAndWait());
			Assert.ThrowsAny<UriFormatException>(() => malformed.DownloadPhotoAndWait());

			FlickrPhotoDownloader aborted = new FlickrPhotoDownloader(connector, id, url, CachingModes.None);
			bool abort = true;
			aborted.DownloadProgress += (sender, e) => { if (abort) aborted.Abort(); };
			aborted.DownloadPhotoAndWait();
			Assert.Null(aborted.DownloadedPhotoStream);
			abort = false;
			aborted.DownloadPhotoAndWait();
			Assert.NotNull(aborted.DownloadedPhotoStream);

			FlickrPhotoDownloader uncached = new FlickrPhotoDownloader(connector, id, url, CachingModes.None);
			ManualResetEvent done = new ManualResetEvent(false);
			uncached.DownloadFinished += (sender, e) => done.Set();
			uncached.BeginPhotoDownload();
			Assert.True(done.WaitOne(10000));
			byte[] start = new byte[2];
			uncached.DownloadedPhotoStream.Read(start, 0, 2);
			// A JPEG's first two bytes.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, start);
		}

		// A photo of a set keeps the time it was last updated.
		[Fact]
		public void ReadsThePhotoSetPhotosLastUpdate()
		{
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(PhotoSetPhoto), new System.Xml.Serialization.XmlRootAttribute("photo"));
			PhotoSetPhoto photo = (PhotoSetPhoto)serializer.Deserialize(new StringReader("<photo id=\"7\" lastupdate=\"1000000000\" />"));
			Assert.Equal(2001, photo.LastUpdate.Year);
		}
	}
}
