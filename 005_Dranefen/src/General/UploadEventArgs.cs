/*
 * Extends the bitmap event data with a photo ID string passed in at construction and exposed
 * read-only.
 */
namespace Dranefen.General{
	public sealed class UploadEventArgs:BitmapEventArgs{
		private string _flickrPhotoID;

		public UploadEventArgs(System.Drawing.Bitmap image, string sourcePath, string flickrPhotoID):base(image, sourcePath){
			_flickrPhotoID = flickrPhotoID;
		}

		public string FlickrPhotoID{
			get { return _flickrPhotoID; }
		}
	}
}
