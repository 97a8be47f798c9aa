/*
 * Wraps one Bitmap in a settable property with no other behavior.
 */
using System.Drawing;

namespace Dranefen.GUI {
	public sealed class ListedBitmap {
		private Bitmap image;

		public Bitmap Image {
			get {
				return image;
			}
			set {
				image = value;
			}
		}
	}
}
