using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dranefen.GUI
{
	/// <summary>
	/// Shape helpers for drawing and hit testing.
	/// </summary>
	public static class Geometry
	{
		/// <summary>
		/// The outline of the rectangle with its corners rounded by the radius; a radius of 0 gives
		/// the plain rectangle.
		/// </summary>
		public static GraphicsPath GetRoundedRectangle(Rectangle rectangle, int radius)
		{
			GraphicsPath path = new GraphicsPath();
			int diameter = radius * 2;
			if (radius <= 0 || diameter > rectangle.Width || diameter > rectangle.Height)
			{
				path.AddRectangle(rectangle);
				return path;
			}
			path.AddArc(rectangle.X, rectangle.Y, diameter, diameter, 180, 90);
			path.AddArc(rectangle.Right - diameter, rectangle.Y, diameter, diameter, 270, 90);
			path.AddArc(rectangle.Right - diameter, rectangle.Bottom - diameter, diameter, diameter, 0, 90);
			path.AddArc(rectangle.X, rectangle.Bottom - diameter, diameter, diameter, 90, 90);
			path.CloseFigure();
			return path;
		}

		public static GraphicsPath GetRoundedRectangle(RectangleF rectangle, float radius)
		{
			GraphicsPath path = new GraphicsPath();
			float diameter = radius * 2;
			if (radius <= 0 || diameter > rectangle.Width || diameter > rectangle.Height)
			{
				path.AddRectangle(rectangle);
				return path;
			}
			path.AddArc(rectangle.X, rectangle.Y, diameter, diameter, 180, 90);
			path.AddArc(rectangle.Right - diameter, rectangle.Y, diameter, diameter, 270, 90);
			path.AddArc(rectangle.Right - diameter, rectangle.Bottom - diameter, diameter, diameter, 0, 90);
			path.AddArc(rectangle.X, rectangle.Bottom - diameter, diameter, diameter, 90, 90);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Whether the point lies inside the rectangle, its edges included.
		/// </summary>
		public static bool IsPointInRectangle(Point point, Rectangle rectangle)
		{
			return point.X >= rectangle.Left && point.X <= rectangle.Right &&
				point.Y >= rectangle.Top && point.Y <= rectangle.Bottom;
		}

		public static bool IsPointInRectangle(PointF point, RectangleF rectangle)
		{
			return point.X >= rectangle.Left && point.X <= rectangle.Right &&
				point.Y >= rectangle.Top && point.Y <= rectangle.Bottom;
		}

		/// <summary>
		/// The index of the first rectangle the point lies in, or -1 when it lies in none.
		/// </summary>
		public static int IsPointInRectangles(Point point, Rectangle[] rectangles)
		{
			for (int i = 0; i < rectangles.Length; i++)
			{
				if (IsPointInRectangle(point, rectangles[i]))
					return i;
			}
			return -1;
		}

		public static int IsPointInRectangles(PointF point, RectangleF[] rectangles)
		{
			for (int i = 0; i < rectangles.Length; i++)
			{
				if (IsPointInRectangle(point, rectangles[i]))
					return i;
			}
			return -1;
		}
	}
}
