using System.Drawing;
using System.Resources;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Mask images that come with the mask filter (MaskImages.resx; the art is the blank
	/// placeholder).
	/// </summary>
	internal static class MaskImages
	{
		private static readonly ResourceManager resourceManager =
			new ResourceManager("Dranefen.Plugins.Filtering.MaskImages", typeof(MaskImages).Assembly);

		/// <summary>
		/// Gets a new copy of the default mask.
		/// </summary>
		internal static Bitmap Join()
		{
			return (Bitmap)resourceManager.GetObject("Join");
		}
	}
}
