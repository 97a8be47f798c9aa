/*
 * Holds an array of ListedBitmap entries as a designer component. The array starts empty, so Count
 * reads zero, and disposing nulls each slot and then drops the array.
 */
using System.ComponentModel;
namespace Dranefen.GUI {
	public sealed class ImagesList : Component {
		private ListedBitmap[] images = new ListedBitmap[0];
		public ImagesList() {}
		public ListedBitmap[] Images {
			get {
				return images;
			}
			set {
				images = value;
			}
		}
		public int Count {
			get {
				return images.Length;
			}
		}
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(images != null) {
					for(int i = 0;i < images.Length;i++) {
						images[i] = null;
					}
				}
				images = null;
			}
			base.Dispose(disposing);
		}
	}
}
