/*
 * Groups nine bitmaps named for the corners, edges and center of a rectangle. Dispose releases
 * each bitmap that is set and then calls Clear to drop all nine references.
 */
using System;
using System.Drawing;
namespace Dranefen.GUI {
	public sealed class ImagesStructure:IDisposable{
		public Bitmap TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight;
		/// <summary>
		/// Only drops the references and leaves the bitmaps undisposed; use Dispose when this
		/// object owns them.
		/// </summary>
		public void Clear(){
			TopLeft = null;
			Top = null;
			TopRight = null;
			Left = null;
			Center = null;
			Right = null;
			BottomLeft = null;
			Bottom = null;
			BottomRight = null;
		}
		public void Dispose(){
			if(TopLeft != null) {
				TopLeft.Dispose();
			}
			if(Top != null) {
				Top.Dispose();
			}
			if(TopRight != null) {
				TopRight.Dispose();
			}
			if(Left != null) {
				Left.Dispose();
			}
			if(Center != null) {
				Center.Dispose();
			}
			if(Right != null) {
				Right.Dispose();
			}
			if(BottomLeft != null) {
				BottomLeft.Dispose();
			}
			if(Bottom != null) {
				Bottom.Dispose();
			}
			if(BottomRight != null) {
				BottomRight.Dispose();
			}
			// Clearing after disposal keeps the disposed bitmaps from being reached through the
			// fields.
			Clear();
		}
	}
}
