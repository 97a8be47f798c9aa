using System.Drawing;

namespace Dranefen.PluginsInterface.AutoDesigner
{
	/// <summary>
	/// Represents a part of an image
	/// </summary>
	public sealed class TargetSurface
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TargetSurface"/> class.
		/// </summary>
		/// <param name="surface">The surface.</param>
		/// <param name="drawingPoint">The drawing point.</param>
		public TargetSurface(Bitmap surface, Point drawingPoint)
		{
			_surface = surface;
			// DrawingPoint is where this surface is placed on the full image.
			_drawingPoint = drawingPoint;
		}

		private Bitmap _surface;
		private Point _drawingPoint;

		/// <summary>
		/// Gets the surface.
		/// </summary>
		public Bitmap Surface
		{
			get { return _surface; }
		}

		/// <summary>
		/// Gets the drawing point.
		/// </summary>
		public Point DrawingPoint
		{
			get { return _drawingPoint; }
		}
	}
}
