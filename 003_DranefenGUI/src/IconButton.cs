using System.ComponentModel;
using System.Drawing;

namespace Dranefen.GUI
{
	/// <summary>
	/// A small skinned button that shows only its image, centred.
	/// </summary>
	[ToolboxItem(true)]
	public class IconButton : Button
	{
		private const string DefaultSkin = "Skin_Data_IconButton";

		public IconButton()
		{
			ShowText = false;
			ImageAlignment = StringAlignment.Center;
			TextAlign = ContentAlignment.MiddleCenter;
		}

		protected override string DefaultSkinPath
		{
			get { return DefaultSkin; }
		}

		[DefaultValue(typeof(StringAlignment), "Center")]
		public override StringAlignment ImageAlignment
		{
			get { return base.ImageAlignment; }
			set { base.ImageAlignment = value; }
		}
	}
}
