// Stand-in for hidden images: the original library read these images through obfuscated
// accessors. Each accessor returns the blank placeholder image, shipped in c.resx under the
// accessor's name.
using System.Drawing;
using System.Resources;

namespace Dranefen.GUI
{
	internal static class c
	{
		private static readonly ResourceManager resources = new ResourceManager("Dranefen.GUI.c", typeof(c).Assembly);

		private static Bitmap Get(string name)
		{
			return (Bitmap)resources.GetObject(name);
		}

		internal static Bitmap dq()
		{
			return Get("dq");
		}

		internal static Bitmap du()
		{
			return Get("du");
		}

		internal static Bitmap eb()
		{
			return Get("eb");
		}
	}
}
