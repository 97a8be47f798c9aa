// Stand-in for hidden images: the original library read these button images through obfuscated
// accessors. Each accessor returns the blank placeholder image shipped under its name.
using System.Drawing;

namespace Dranefen.GUI
{
	internal static class FatherClass
	{
		internal static Bitmap predefColorPicker2Images()
		{
			return Resources.GetImage("predefColorPicker2Images");
		}

		internal static Bitmap predefColorPicker2Images1()
		{
			return Resources.GetImage("predefColorPicker2Images1");
		}

		internal static Bitmap predefColorPicker2Images2()
		{
			return Resources.GetImage("predefColorPicker2Images2");
		}
	}
}
