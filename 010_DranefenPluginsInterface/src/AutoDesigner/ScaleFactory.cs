using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Scale Factory is a collection of the methods for scaling
	/// the surface size, rectangles, points, etc.
	/// </summary>
	public static class ScaleFactory
	{
		/// <summary>
		/// Scales the rectangle.
		/// </summary>
		/// <param name="rect">The rect.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static Rectangle ScaleRectangle(Rectangle rect, double scalingFactor)
		{
			// Position and size are truncated separately, so the right edge can move by one pixel:
			// X 3, width 3 at 0.5 gives X 1, width 1, right 2 instead of 3.
			return new Rectangle((int)(rect.X * scalingFactor), (int)(rect.Y * scalingFactor),
				(int)(rect.Width * scalingFactor), (int)(rect.Height * scalingFactor));
		}

		/// <summary>
		/// Scales the rectangle.
		/// </summary>
		/// <param name="rect">The rect.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static RectangleF ScaleRectangle(RectangleF rect, double scalingFactor)
		{
			// Float overloads compute in double and narrow to float, so no truncation takes place.
			return new RectangleF((float)(rect.X * scalingFactor), (float)(rect.Y * scalingFactor),
				(float)(rect.Width * scalingFactor), (float)(rect.Height * scalingFactor));
		}

		/// <summary>
		/// Scales the point.
		/// </summary>
		/// <param name="p">The p.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static Point ScalePoint(Point p, double scalingFactor)
		{
			return new Point((int)(p.X * scalingFactor), (int)(p.Y * scalingFactor));
		}

		/// <summary>
		/// Scales the point.
		/// </summary>
		/// <param name="p">The p.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static PointF ScalePoint(PointF p, double scalingFactor)
		{
			return new PointF((float)(p.X * scalingFactor), (float)(p.Y * scalingFactor));
		}

		/// <summary>
		/// Scales the points.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static Point[] ScalePoints(Point[] points, double scalingFactor)
		{
			// Null or empty input is returned as the same reference, while any other input always
			// gets a new array.
			if( points == null || points.Length == 0 )
				return points;

			Point[] pointsNew = new Point[points.Length];
			for( int i = 0; i < points.Length; i++ )
				pointsNew[i] = ScalePoint(points[i], scalingFactor);

			return pointsNew;
		}

		/// <summary>
		/// Scales the points.
		/// </summary>
		/// <param name="points">The points.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static PointF[] ScalePoints(PointF[] points, double scalingFactor)
		{
			if( points == null || points.Length == 0 )
				return points;

			PointF[] pointsNew = new PointF[points.Length];
			for( int i = 0; i < points.Length; i++ )
				pointsNew[i] = ScalePoint(points[i], scalingFactor);

			return pointsNew;
		}

		/// <summary>
		/// Scales the size.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static Size ScaleSize(Size size, double scalingFactor)
		{
			// A product outside the int range gives an unspecified value instead of throwing,
			// unless compiled as checked.
			return new Size((int)(size.Width * scalingFactor), (int)(size.Height * scalingFactor));
		}

		/// <summary>
		/// Scales the size.
		/// </summary>
		/// <param name="size">The size.</param>
		/// <param name="scalingFactor">The scaling factor.</param>
		public static SizeF ScaleSize(SizeF size, double scalingFactor)
		{
			return new SizeF((float)(size.Width*scalingFactor), (float)(size.Height*scalingFactor));
		}
	}
}
