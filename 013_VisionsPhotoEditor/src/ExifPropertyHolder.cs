using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Makes the 1x1 bitmaps that only hold EXIF property items: the EXIF editor's working copy of an
/// image's properties and the properties kept by a step of the undo history. The bitmap is decoded
/// from a JPEG rather than created empty, because libgdiplus (the GDI+ that Windows Forms uses
/// under Mono) keeps property items only on bitmaps decoded from JPEG, PNG or TIFF data; a decoded
/// JPEG brings no property items of its own.
/// </summary>
internal static class ExifPropertyHolder
{
	public static Bitmap Create()
	{
		MemoryStream data = new MemoryStream();

		using (Bitmap empty = new Bitmap(1, 1, PixelFormat.Format24bppRgb))
		{
			empty.Save(data, ImageFormat.Jpeg);
		}

		// The bitmap reads from the stream for as long as it lives, so the stream stays open.
		return new Bitmap(data);
	}
}
