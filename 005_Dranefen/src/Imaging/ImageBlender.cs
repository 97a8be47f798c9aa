/*
 * Forwards to the other Blend overload, supplying Point.Empty for its point argument.
 */
using System.Drawing;

namespace Dranefen.Imaging
{
	public static partial class ImageBlender
	{
		public static void Blend(Bitmap source, Bitmap target, Rectangle[] bounds, BlendingParameters blendParams)
		{
			Blend(source, target, Point.Empty, bounds, blendParams);
		}
	}
}
