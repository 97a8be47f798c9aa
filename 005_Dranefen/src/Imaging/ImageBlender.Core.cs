using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Dranefen.Imaging
{
	public static partial class ImageBlender
	{
		/// <summary>
		/// Blends the source onto the target with its top-left corner at location, pixel by pixel
		/// through the parameters' blender. Bounds (in target coordinates) limit the blended area;
		/// null blends the whole overlap.
		/// </summary>
		public static unsafe void Blend(Bitmap source, Bitmap target, Point location, Rectangle[] bounds, BlendingParameters blendParams)
		{
			Rectangle placed = new Rectangle(location, source.Size);
			placed.Intersect(new Rectangle(Point.Empty, target.Size));
			if (placed.IsEmpty)
				return;
			if (bounds == null)
				bounds = new Rectangle[] { placed };

			BitmapData sourceData = source.LockBits(new Rectangle(Point.Empty, source.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData targetData = target.LockBits(new Rectangle(Point.Empty, target.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			try
			{
				BlendingHandler blender = blendParams.Blender;
				double factor = blendParams.Factor;
				foreach (Rectangle bound in bounds)
				{
					Rectangle area = Rectangle.Intersect(bound, placed);
					for (int y = area.Top; y < area.Bottom; y++)
					{
						byte* s = (byte*)sourceData.Scan0 + (y - location.Y) * sourceData.Stride + (area.Left - location.X) * 4;
						byte* d = (byte*)targetData.Scan0 + y * targetData.Stride + area.Left * 4;
						for (int x = area.Left; x < area.Right; x++)
						{
							blender(s[3], s[2], s[1], s[0], ref d[3], ref d[2], ref d[1], ref d[0], factor);
							s += 4;
							d += 4;
						}
					}
				}
			}
			finally
			{
				source.UnlockBits(sourceData);
				target.UnlockBits(targetData);
			}
		}
	}
}
