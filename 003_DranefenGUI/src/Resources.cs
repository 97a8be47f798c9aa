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
	}
}
