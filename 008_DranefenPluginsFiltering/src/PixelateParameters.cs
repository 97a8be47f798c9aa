/*
 * Parameters for the pixelate filter: a cell size plus an optional border colour. The border is
 * switched on only by the two-argument constructor; the one-argument constructor leaves it off.
 */
using System;
using System.Drawing;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed class PixelateParameters : PluginParameters, IParameterScalable
	{
		private int cellSize;
		private bool drawBorder;
		private Color borderColor;

		public PixelateParameters(int cellSize)
		{
			this.cellSize = cellSize;
			drawBorder = false;
		}

		public PixelateParameters(int cellSize, Color borderColor)
		{
			this.cellSize = cellSize;
			this.borderColor = borderColor;
			drawBorder = true;
		}

		public int CellSize
		{
			get { return cellSize; }
		}

		public bool DrawBorder
		{
			get { return drawBorder; }
		}

		public Color BorderColor
		{
			get { return borderColor; }
		}

		#region Instance Methods

		public PluginParameters Scale(double ratio)
		{
			// The scaled size is rounded and clamped to 1–128: size 10 at ratio 0.25 gives 2.5,
			// which rounds to 2. The result never carries a border, since it uses the one-argument
			// constructor.
			return new PixelateParameters((int)Math.Max(Math.Min(Math.Round(cellSize * ratio), 128), 1));
		}

		#endregion
	}
}
