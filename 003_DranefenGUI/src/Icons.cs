using System.Drawing;

namespace Resources
{
	/// <summary>
	/// Button and dialog icons of the GUI library (Dranefen.GUI.Resources).
	/// </summary>
	internal static class Icons
	{
		public static Bitmap Accept()
		{
			return Dranefen.GUI.Resources.GetImage("Accept");
		}

		public static Bitmap Cancel()
		{
			return Dranefen.GUI.Resources.GetImage("Cancel");
		}

		public static Bitmap Proportions()
		{
			return Dranefen.GUI.Resources.GetImage("Proportions");
		}
	}
}
