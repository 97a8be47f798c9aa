// Interim, until issue [13] (upload) brings in PhotoUploadControl and the Flickr services (part
// 004), which do not build yet: Share tells the user that uploading is not available in this
// build. It uploads nothing.
using System.Windows.Forms;
using Dranefen.GUI;

namespace Dranefen.Global.Upload
{
	/// <summary>
	/// Uploads images to the photo-sharing service.
	/// </summary>
	public static class ItemTransfer
	{
		/// <summary>
		/// Uploads each image (its path as the key, its title as the secret of the credentials).
		/// </summary>
		public static void Share(OAuthCredentials[] items, Control owner)
		{
			MsgBox.Show("Uploading needs the Flickr services, which this build does not include yet.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information, owner);
		}
	}
}
