using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Dranefen.Imaging
{
	/// <summary>
	/// Pixel, colour-space and codec helpers shared by the imaging code.
	/// </summary>
	public static class ImagingHelpers
	{
		/// <summary>
		/// Luminance of a colour (ITU-R BT.601 weights), 0..255.
		/// </summary>
		public static float GetPixelIntensity(byte red, byte green, byte blue)
		{
			return 0.299f * red + 0.587f * green + 0.114f * blue;
		}

		/// <summary>
		/// Luminance of a 32bpp pixel stored as B, G, R, A bytes.
		/// </summary>
		public static unsafe int GetPixelIntensity(byte* pixel)
		{
			return (int)GetPixelIntensity(pixel[2], pixel[1], pixel[0]);
		}

		/// <summary>
		/// Hue in degrees (0..360), saturation and value in 0..1.
		/// </summary>
		public static void RGBtoHSV(byte red, byte green, byte blue, ref double hue, ref double saturation, ref double value)
		{
			double r = red / 255.0, g = green / 255.0, b = blue / 255.0;
			double max = Math.Max(r, Math.Max(g, b));
			double min = Math.Min(r, Math.Min(g, b));
			double delta = max - min;

			value = max;
			saturation = max == 0 ? 0 : delta / max;
			if (delta == 0)
			{
				hue = 0;
				return;
			}
			if (max == r)
				hue = 60 * ((g - b) / delta);
			else if (max == g)
				hue = 60 * ((b - r) / delta + 2);
			else
				hue = 60 * ((r - g) / delta + 4);
			if (hue < 0)
				hue += 360;
		}

		/// <summary>
		/// Inverse of RGBtoHSV: hue in degrees, saturation and value in 0..1.
		/// </summary>
		public static void HSVtoRGB(double hue, double saturation, double value, ref byte red, ref byte green, ref byte blue)
		{
			double h = hue % 360;
			if (h < 0)
				h += 360;
			double c = value * saturation;
			double x = c * (1 - Math.Abs((h / 60) % 2 - 1));
			double m = value - c;
			double r, g, b;
			if (h < 60) { r = c; g = x; b = 0; }
			else if (h < 120) { r = x; g = c; b = 0; }
			else if (h < 180) { r = 0; g = c; b = x; }
			else if (h < 240) { r = 0; g = x; b = c; }
			else if (h < 300) { r = x; g = 0; b = c; }
			else { r = c; g = 0; b = x; }
			red = ToByte((r + m) * 255);
			green = ToByte((g + m) * 255);
			blue = ToByte((b + m) * 255);
		}

		private static byte ToByte(double value)
		{
			return (byte)Math.Max(0, Math.Min(255, Math.Round(value)));
		}

		/// <summary>
		/// The installed encoder for a format, or null when there is none.
		/// </summary>
		public static ImageCodecInfo GetCodecFromFormat(ImageFormat format)
		{
			if (format == null)
				return null;
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if (codec.FormatID == format.Guid)
					return codec;
			}
			return null;
		}

		/// <summary>
		/// The installed encoder whose extensions include the file's extension, or null.
		/// </summary>
		public static ImageCodecInfo GetCodecFromFilename(string filename)
		{
			string extension = Path.GetExtension(filename);
			if (String.IsNullOrEmpty(extension))
				return null;
			string pattern = "*" + extension.ToUpperInvariant();
			foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				foreach (string codecPattern in codec.FilenameExtension.Split(';'))
				{
					if (codecPattern.Trim().ToUpperInvariant() == pattern)
						return codec;
				}
			}
			return null;
		}

		public static void ColortoHSV(Color color, ref double hue, ref double saturation, ref double value)
		{
			RGBtoHSV(color.R, color.G, color.B, ref hue, ref saturation, ref value);
		}

		/// <summary>
		/// An opaque colour from hue (degrees), saturation and value (0..1).
		/// </summary>
		public static Color HSVtoColor(double hue, double saturation, double value)
		{
			byte r = 0, g = 0, b = 0;
			HSVtoRGB(hue, saturation, value, ref r, ref g, ref b);
			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// The colour with its hue replaced (saturation and value kept; opaque).
		/// </summary>
		public static Color SetHue(Color color, float hue)
		{
			double h = 0, s = 0, v = 0;
			ColortoHSV(color, ref h, ref s, ref v);
			return HSVtoColor(hue, s, v);
		}

		/// <summary>
		/// The usual file extension of a format, with its dot (e.g. ".jpg"); null when no encoder
		/// handles the format.
		/// </summary>
		public static string GetImageFormatExtension(ImageFormat format)
		{
			ImageCodecInfo codec = GetCodecFromFormat(format);
			if (codec == null)
				return null;
			return codec.FilenameExtension.Split(';')[0].Trim().TrimStart('*').ToLowerInvariant();
		}

		/// <summary>
		/// A 32bpp ARGB copy of the bitmap, copied row by row.
		/// </summary>
		public static unsafe Bitmap FastImageCopy(Bitmap source)
		{
			Rectangle area = new Rectangle(Point.Empty, source.Size);
			Bitmap copy = new Bitmap(source.Width, source.Height, PixelFormat.Format32bppArgb);
			// A bitmap made in memory under Mono has no resolution (0), which SetResolution refuses.
			if (source.HorizontalResolution > 0 && source.VerticalResolution > 0)
				copy.SetResolution(source.HorizontalResolution, source.VerticalResolution);
			BitmapData sourceData = source.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData copyData = copy.LockBits(area, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < area.Height; y++)
				{
					byte* s = (byte*)sourceData.Scan0 + y * sourceData.Stride;
					byte* d = (byte*)copyData.Scan0 + y * copyData.Stride;
					for (int x = 0; x < area.Width * 4; x++)
						d[x] = s[x];
				}
			}
			finally
			{
				source.UnlockBits(sourceData);
				copy.UnlockBits(copyData);
			}
			return copy;
		}

		/// <summary>
		/// Clips each rectangle, in place, to the bitmap's area.
		/// </summary>
		public static void FixImageBoundries(Bitmap image, Rectangle[] bounds)
		{
			if (bounds == null)
				return;
			Rectangle imageArea = new Rectangle(Point.Empty, image.Size);
			for (int i = 0; i < bounds.Length; i++)
				bounds[i] = Rectangle.Intersect(bounds[i], imageArea);
		}

		/// <summary>
		/// The smallest rectangle holding all the rectangles; Rectangle.Empty for none.
		/// </summary>
		public static Rectangle GetBoundingBox(Rectangle[] bounds)
		{
			if (bounds == null || bounds.Length == 0)
				return Rectangle.Empty;
			Rectangle box = bounds[0];
			for (int i = 1; i < bounds.Length; i++)
				box = Rectangle.Union(box, bounds[i]);
			return box;
		}

		/// <summary>
		/// Multiplies the image's alpha by the mask (its alpha times its intensity), pixel for
		/// pixel; the mask is stretched to the image's size.
		/// </summary>
		public static unsafe void ApplyMask(Bitmap image, Bitmap mask)
		{
			Rectangle area = new Rectangle(Point.Empty, image.Size);
			Bitmap scaledMask = mask.Size == image.Size ? mask : new Bitmap(mask, image.Size);
			BitmapData imageData = image.LockBits(area, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			BitmapData maskData = scaledMask.LockBits(area, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				for (int y = 0; y < area.Height; y++)
				{
					byte* p = (byte*)imageData.Scan0 + y * imageData.Stride;
					byte* m = (byte*)maskData.Scan0 + y * maskData.Stride;
					for (int x = 0; x < area.Width; x++, p += 4, m += 4)
					{
						float factor = (m[3] / 255f) * (GetPixelIntensity(m[2], m[1], m[0]) / 255f);
						p[3] = (byte)(p[3] * factor);
					}
				}
			}
			finally
			{
				image.UnlockBits(imageData);
				scaledMask.UnlockBits(maskData);
				if (!ReferenceEquals(scaledMask, mask))
					scaledMask.Dispose();
			}
		}

		/// <summary>
		/// Embosses an area of the image in place: each pixel becomes mid grey plus the intensity
		/// difference to the pixel depth steps up and left, times strength, mixed over the pixel
		/// (made grey first unless keepColors) by opacity. Alpha is kept.
		/// </summary>
		public static unsafe void ApplyEmboss(Bitmap image, int depth, float strength, float opacity, bool keepColors, Rectangle area)
		{
			area.Intersect(new Rectangle(Point.Empty, image.Size));
			if (area.IsEmpty)
				return;
			BitmapData data = image.LockBits(area, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			try
			{
				float[,] intensity = new float[area.Width, area.Height];
				for (int y = 0; y < area.Height; y++)
				{
					byte* p = (byte*)data.Scan0 + y * data.Stride;
					for (int x = 0; x < area.Width; x++, p += 4)
						intensity[x, y] = GetPixelIntensity(p[2], p[1], p[0]);
				}
				for (int y = 0; y < area.Height; y++)
				{
					byte* p = (byte*)data.Scan0 + y * data.Stride;
					for (int x = 0; x < area.Width; x++, p += 4)
					{
						int nx = Math.Max(0, x - depth), ny = Math.Max(0, y - depth);
						float emboss = 128 + (intensity[x, y] - intensity[nx, ny]) * strength;
						for (int c = 0; c < 3; c++)
						{
							float original = keepColors ? p[c] : intensity[x, y];
							p[c] = ToByte(original * (1 - opacity) + emboss * opacity);
						}
					}
				}
			}
			finally
			{
				image.UnlockBits(data);
			}
		}
	}
}
