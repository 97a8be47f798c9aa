using System.Drawing;

namespace Dranefen.GUI.Properties
{
	/// <summary>
	/// Images of the GUI library's controls (Dranefen.GUI.Resources).
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// The pattern behind the colour samples of AdvancedColorPicker, seen through transparent
		/// colours.
		/// </summary>
		internal static Bitmap NotchPattern
		{
			get { return Dranefen.GUI.Resources.GetImage("NotchPattern"); }
		}
	}
}
