// dr() is a stand-in for a hidden image accessor: it decodes nothing and returns the blank
// placeholder image shipped under its name.
using System.Drawing;

namespace Dranefen.GUI
{
	/// <summary>
	/// Icons of the image view's zoom buttons (Dranefen.GUI.Resources). dr() stands in for a hidden
	/// image accessor: it returns the blank placeholder shipped under its name.
	/// </summary>
	public static class IconLibrary
	{
		public static Bitmap ZoomIn()
		{
			return Resources.GetImage("ZoomIn");
		}

		public static Bitmap ZoomOut()
		{
			return Resources.GetImage("ZoomOut");
		}

		public static Bitmap ZoomReset()
		{
			return Resources.GetImage("ZoomReset");
		}

		public static Bitmap ZoomFit()
		{
			return Resources.GetImage("ZoomFit");
		}

		/// <summary>
		/// Stand-in for a hidden image accessor.
		/// </summary>
		internal static Bitmap dr()
		{
			return Resources.GetImage("dr");
		}
	}
}
