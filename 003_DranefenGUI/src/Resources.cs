using System.Drawing;
using System.Resources;

namespace Dranefen.GUI
{
	/// <summary>
	/// Images of the GUI library, read from Resources.resx (Dranefen.GUI.Resources.resources).
	/// </summary>
	internal static class Resources
	{
		private static readonly ResourceManager resourceManager = new ResourceManager("Dranefen.GUI.Resources", typeof(Resources).Assembly);

		/// <summary>
		/// The close button image of the search bar of ImageFoldersTreeView.
		/// </summary>
		internal static Bitmap SearchClose
		{
			get { return (Bitmap)resourceManager.GetObject("SearchClose"); }
		}

		/// <summary>
		/// The image of the font picker button of FontSelector.
		/// </summary>
		internal static Bitmap GetPickerImage()
		{
			return GetImage("Picker");
		}

		/// <summary>
		/// The image of the given name.
		/// </summary>
		internal static Bitmap GetImage(string name)
		{
			return (Bitmap)resourceManager.GetObject(name);
		}
	}
}
