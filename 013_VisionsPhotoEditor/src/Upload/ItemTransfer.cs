using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.FlickrServices;
using Dranefen.GUI;

namespace Dranefen.Global.Upload
{
	/// <summary>
	/// Uploads images to the photo-sharing service (Flickr).
	/// </summary>
	public static class ItemTransfer
	{
		/// <summary>
		/// The account the photos go to: the application's key and shared secret and the user's
		/// token, from the appSettings entries FlickrApiKey, FlickrSharedSecret and FlickrAuthToken
		/// (the program has no sign-in of its own for the service); null while one is not set.
		/// </summary>
		internal static FlickrConnector GetConnector()
		{
			string key = ConfigurationManager.AppSettings["FlickrApiKey"];
			string secret = ConfigurationManager.AppSettings["FlickrSharedSecret"];
			string token = ConfigurationManager.AppSettings["FlickrAuthToken"];

			if (String.IsNullOrEmpty(key) || String.IsNullOrEmpty(secret) || String.IsNullOrEmpty(token))
			{
				return null;
			}

			return new FlickrConnector(key, secret, token);
		}

		/// <summary>
		/// Uploads each image (its path as the key, its title as the secret of the credentials) in
		/// a window that shows the uploads, and shows each uploaded photo's details as the service
		/// keeps them. Closing the window stops the uploads still running.
		/// </summary>
		public static void Share(OAuthCredentials[] items, Control owner)
		{
			FlickrConnector connector = GetConnector();

			if (connector == null)
			{
				MsgBox.Show("No Flickr account is set up: the program's settings FlickrApiKey, FlickrSharedSecret and FlickrAuthToken name it.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information, owner);
				return;
			}

			using (SkinnedForm window = new SkinnedForm())
			{
				window.Text = "Upload to Flickr";
				window.ClientSize = new Size(400, 160);
				window.ShowInTaskbar = false;
				window.StartPosition = FormStartPosition.CenterParent;

				FlowLayoutPanel uploads = new FlowLayoutPanel();
				uploads.AutoScroll = true;
				uploads.Dock = DockStyle.Fill;
				window.ContainerPanel.Controls.Add(uploads);

				foreach (OAuthCredentials item in items)
				{
					PhotoUploadControl upload = new PhotoUploadControl(connector, item.GetKey(), item.GetSecret(), string.Empty);
					upload.AddUploadCancelledHandler(new EventHandler<UploadCompletedEventArgs>(delegate(object sender, UploadCompletedEventArgs e)
					{
						using (PhotoPreviewDialog preview = new PhotoPreviewDialog(e.GetPhotoId()))
						{
							preview.ShowDialog(window);
						}
					}));
					upload.AddUploadCancelledHandler(new EventHandler<UploadFailedEventArgs>(delegate(object sender, UploadFailedEventArgs e)
					{
						MsgBox.Show(e.GetError().Message, window.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, window);
					}));
					uploads.Controls.Add(upload);
				}

				window.Shown += delegate
				{
					foreach (PhotoUploadControl upload in uploads.Controls)
					{
						upload.StartUpload();
					}
				};
				window.FormClosing += delegate
				{
					foreach (PhotoUploadControl upload in uploads.Controls)
					{
						upload.StopUpload();
					}
				};
				window.ShowDialog(owner);
			}
		}
	}
}
