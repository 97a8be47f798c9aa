using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Dranefen.Imaging;

/// <summary>
/// One slot of ImageUndoStack: either the pixels of some regions of an image (packed one below
/// the other into Source, each at its offset) or a set of EXIF properties (held by a 1x1 Source
/// bitmap). A default (empty) slot has no Source; disposing it does nothing.
/// </summary>
internal struct ImageHistoryEntry
{
	public static readonly ImageHistoryEntry Empty = new ImageHistoryEntry();

	public EditKind ActionType;
	public ExifOperation ExifChangedAction;
	public string Name;
	/// <summary>Where each region's pixels lie in Source.</summary>
	public Point[] Offsets;
	public ExifTag[] PropertyIds;
	/// <summary>The regions of the image the entry restores.</summary>
	public Rectangle[] Regions;
	/// <summary>The size of the image the regions were taken from.</summary>
	public Size Size;
	public Bitmap Source;

	/// <summary>
	/// Keeps the pixels of the regions of the image (clipped to it). A single region covering the
	/// whole image gives a Source that is a full copy of it.
	/// </summary>
	public static ImageHistoryEntry FromImage(Bitmap image, Rectangle[] regions, string name)
	{
		ImageHistoryEntry entry = new ImageHistoryEntry();
		entry.ActionType = EditKind.BitmapChanged;
		entry.Name = name;
		entry.Size = image.Size;
		entry.Regions = new Rectangle[regions.Length];
		entry.Offsets = new Point[regions.Length];

		int width = 1;
		int height = 0;

		for (int i = 0; i < regions.Length; i++)
		{
			entry.Regions[i] = Rectangle.Intersect(regions[i], new Rectangle(Point.Empty, image.Size));
			entry.Offsets[i] = new Point(0, height);
			width = Math.Max(width, entry.Regions[i].Width);
			height += entry.Regions[i].Height;
		}

		entry.Source = new Bitmap(width, Math.Max(1, height), PixelFormat.Format32bppArgb);

		for (int i = 0; i < regions.Length; i++)
		{
			CopyRectangle(image, entry.Regions[i], entry.Source, entry.Offsets[i]);
		}

		return entry;
	}

	/// <summary>
	/// Keeps the tags and the property items that restore them (a tag being added has none yet:
	/// its item is null).
	/// </summary>
	public static ImageHistoryEntry FromExif(ExifTag[] propertyIds, PropertyItem[] properties, ExifOperation action, string name)
	{
		ImageHistoryEntry entry = new ImageHistoryEntry();
		entry.ActionType = EditKind.ExifChanged;
		entry.ExifChangedAction = action;
		entry.Name = name;
		entry.PropertyIds = propertyIds;
		entry.Source = ExifPropertyHolder.Create();

		if (properties != null)
		{
			foreach (PropertyItem property in properties)
			{
				if (property != null)
				{
					entry.Source.SetPropertyItem(property);
				}
			}
		}

		return entry;
	}

	/// <summary>
	/// Writes the pixels kept in source (at the offsets) back into the regions of the image.
	/// </summary>
	public static void CopyPixels(Bitmap source, Bitmap image, Rectangle[] regions, Point[] offsets)
	{
		for (int i = 0; i < regions.Length; i++)
		{
			CopyRectangle(source, new Rectangle(offsets[i], regions[i].Size), image, regions[i].Location);
		}
	}

	private static void CopyRectangle(Bitmap from, Rectangle area, Bitmap to, Point location)
	{
		if (area.Width <= 0 || area.Height <= 0)
		{
			return;
		}

		BitmapData source = from.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
		BitmapData target = to.LockBits(new Rectangle(location, area.Size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
		byte[] row = new byte[area.Width * 4];

		for (int y = 0; y < area.Height; y++)
		{
			Marshal.Copy(new IntPtr(source.Scan0.ToInt64() + (long)y * source.Stride), row, 0, row.Length);
			Marshal.Copy(row, 0, new IntPtr(target.Scan0.ToInt64() + (long)y * target.Stride), row.Length);
		}

		to.UnlockBits(target);
		from.UnlockBits(source);
	}

	public void Dispose()
	{
		if (Source != null)
		{
			Source.Dispose();
			Source = null;
		}
	}
}
