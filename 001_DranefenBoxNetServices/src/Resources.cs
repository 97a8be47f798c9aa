using System.Drawing;
using System.Resources;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// The part's resources (Resources.resx): the skin path of the dialogs' buttons and the
	/// service's logo.
	/// </summary>
	internal static class Resources
	{
		private static ResourceManager resourceManager;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
					resourceManager = new ResourceManager("Dranefen.BoxNetServices.Resources", typeof(Resources).Assembly);
				return resourceManager;
			}
		}

		internal static string sttL2
		{
			get { return ResourceManager.GetString("sttL2"); }
		}

		internal static Bitmap BoxNetLogo
		{
			get { return (Bitmap)ResourceManager.GetObject("BoxNetLogo"); }
		}
	}
}
