using Dranefen.Imaging;

namespace Dranefen.Plugins.Filtering
{
	public sealed partial class ColorizeColorFilter
	{
		/// <summary>
		/// values are hue (degrees), saturation and value (0..1) from ColorizeParameters. Each one
		/// that is not -1 replaces the pixel's own component; the rest are kept.
		/// </summary>
		protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
		{
			double h = 0.0, s = 0.0, v = 0.0;
			ImagingHelpers.RGBtoHSV(pixel[2], pixel[1], pixel[0], ref h, ref s, ref v);

			if (values[0] != -1f)
			{
				h = values[0];
			}
			if (values[1] != -1f)
			{
				s = values[1];
			}
			if (values[2] != -1f)
			{
				v = values[2];
			}

			ImagingHelpers.HSVtoRGB(h, s, v, ref pixel[2], ref pixel[1], ref pixel[0]);
		}
	}
}
