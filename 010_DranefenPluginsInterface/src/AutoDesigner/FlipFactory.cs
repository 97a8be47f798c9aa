/*
 * Mirrors coordinates, rectangles and bitmaps inside a surface of the given size, once per axis
 * that has its flag set. Point results are measured from the far edge. Rectangle results also move
 * by their own size, so each rectangle covers the mirrored area. All methods are static and share
 * no state.
 */
using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner {
	public static class FlipFactory {
		public static System.Drawing.PointF FlipPoint(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, PointF point) {
			// With Width 100, x 30 becomes 70. The edges swap: x 0 becomes 100.
			float x = flipHorizontally ? surfaceSize.Width - point.X : point.X;
			float y = flipVertically ? surfaceSize.Height - point.Y : point.Y;
			return new PointF(x, y);
		}

		public static System.Drawing.Point FlipPoint(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, System.Drawing.Point point) {
			// Same mapping in integer arithmetic.
			int x = flipHorizontally ? surfaceSize.Width - point.X : point.X;
			int y = flipVertically ? surfaceSize.Height - point.Y : point.Y;
			return new System.Drawing.Point(x, y);
		}

		public static System.Drawing.Point[] FlipPoints(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, System.Drawing.Point[] points) {
			// Null or empty input is returned as the same reference; otherwise a new array is
			// built and the input is left unchanged.
			if (points == null || points.Length == 0) {
				return points;
			}
			
			System.Drawing.Point[] result = new System.Drawing.Point[points.Length];
			for (int i = 0; i < points.Length; i++) {
				result[i] = new System.Drawing.Point(flipHorizontally ? surfaceSize.Width - points[i].X : points[i].X, flipVertically ? surfaceSize.Height - points[i].Y : points[i].Y);
			}
			return result;
		}

		public static System.Drawing.PointF[] FlipPoints(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, PointF[] points) {
			if (points == null || points.Length == 0) {
				return points;
			}

			System.Drawing.PointF[] result = new System.Drawing.PointF[points.Length];
			for (int i = 0; i < points.Length; i++) {
				result[i] = new PointF(flipHorizontally ? surfaceSize.Width - points[i].X : points[i].X, flipVertically ?  surfaceSize.Height - points[i].Y : points[i].Y);
			}
			return result;
		}

		public static System.Drawing.Rectangle FlipRectangle(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, System.Drawing.Rectangle rect) {
			// The right edge becomes the new left edge: width 100, left 10, width 20 gives x 70,
			// spanning 70 to 90. Size is unchanged.
			int x = flipHorizontally ? surfaceSize.Width - rect.Left - rect.Width : rect.Left;
			int y = flipVertically ? surfaceSize.Height - rect.Top - rect.Height : rect.Top;
			return new System.Drawing.Rectangle(x, y, rect.Width, rect.Height);
		}

		public static System.Drawing.RectangleF FlipRectangle(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, System.Drawing.RectangleF rect) {
			float x = flipHorizontally ? surfaceSize.Width - rect.Left - rect.Width : rect.Left;
			float y = flipVertically ? surfaceSize.Height - rect.Top - rect.Height : rect.Top;
			return new System.Drawing.RectangleF(x, y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Ov: Flips the image. Note that parameter <param name="surfaceSize">surfaceSize</param> is there only for symetry, and has no effect on real behavior of the method.
		/// <para>Ov: Odbija grafiki zgodnie z wartościami przekazanymi oraz rozmiarami sekcji bazowej</para>
		/// </summary>
		/// <param name="flipHorizontally"></param>
		/// <param name="flipVertically"></param>
		/// <param name="surfaceSize">Ov: Has no effect. 
		/// <para>Pl: Rozmiar sekcji bazowej (nie ma wpływu w rzeczywistości)</para></param>
		/// <param name="image">Ov: Image to flip.
		/// <para>Pl: Grafika do odbicia</para></param>
		public static void FlipBitmap(bool flipHorizontally, bool flipVertically, System.Drawing.Size surfaceSize, Bitmap image) {
			// Mirroring both axes is the same as a 180 degree rotation.
			if (flipHorizontally && flipVertically) {
				image.RotateFlip(RotateFlipType.Rotate180FlipNone);
				return;
			}
			if (flipHorizontally) {
				image.RotateFlip(RotateFlipType.RotateNoneFlipX);
				return;
			}
			// A 180 degree rotation followed by an X flip leaves only a vertical flip. With
			// neither flag set the bitmap is untouched.
			if (flipVertically) {
				image.RotateFlip(RotateFlipType.Rotate180FlipX);
				return;
			}
		}
	}
}
