/*
 * Pixelate filter plugin that splits the image into square cells on a grid anchored at the image
 * origin. Each cell is filled with the average colour of its source pixels, and when the
 * parameters ask for it, the first row and column of every cell are painted in a border colour.
 * Process writes only inside the rectangles and row ranges it is given, so a cell cut by a
 * boundary is still averaged over its full extent.
 */
using System;
using System.Drawing;
using Dranefen.General.Controls;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using System.Runtime.InteropServices;

namespace Dranefen.Plugins.Filtering
{
	[Guid("9400C65A-2A49-41D2-9151-7041BA6E7F64")]
	[KeyAttribute("Pixelate")]
	public sealed class PixelateFilter : CommonFilteringPlugin
	{
		private static readonly Version version = new Version(1, 0, 0, 0);
		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		public PixelateFilter()
			: base(new PixelateConfiguration())
		{ }

		/// <summary>
		/// Process reads cell averages from source and writes to target, and an average can draw on
		/// pixels outside the part being written.
		/// </summary>
		public override bool RequiresSourceCopy
		{
			get { return true; }
		}

		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Horizontal; }
		}

		public override PluginParameters PreviewParameters
		{
			// The preview uses 5 px cells with no border.
			get { return new PixelateParameters(5); }
		}

		public override string Type
		{
			get { return ("Pixelate"); }
		}

		public override string Category
		{
			get { return ("Filters"); }
		}

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new PixelateSettings();
		}

		public unsafe override void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			PixelateParameters paramz = (PixelateParameters)parameters;
			byte* pixel;
			bool drawBorder = paramz.DrawBorder;
			Color borderColor = paramz.BorderColor;
			int cellSize = paramz.CellSize;

			for (int si = 0; si < processArgs.Bounds.Length; si++)
			{
				Rectangle scan = processArgs.Bounds[si];
				int x = scan.Left;
				int y = partData.PartTop[si];

				while (x < scan.Right && y < partData.PartBottom[si])
				{
					// This snaps the current point to the grid: with CellSize 10 and x = 23,
					// cellLeft is 20 and cellRight is 30, or less at the surface edge.
					int cellLeft = (x / paramz.CellSize) * paramz.CellSize;
					int cellTop = (y / paramz.CellSize) * paramz.CellSize;
					int cellRight = Math.Min(cellLeft + paramz.CellSize, target.Bounds.Right);
					int cellBottom = Math.Min(cellTop + paramz.CellSize, target.Bounds.Bottom);
					int r = 0, g = 0, b = 0;
					int pixels = 0;

					for (int cx = cellLeft; cx < cellRight; cx++)
						for (int cy = cellTop; cy < cellBottom; cy++)
						{
							pixel = source.GetPixelPointerAsByte(cx, cy);
							// Index 2 holds red, 1 green and 0 blue.
							r += pixel[2];
							g += pixel[1];
							b += pixel[0];
							pixels++;
						}
					byte rByte = (byte)(r / pixels);
					byte gByte = (byte)(g / pixels);
					byte bByte = (byte)(b / pixels);
					// Only the part of the cell that lies inside the current rectangle and row
					// range is written.
					int rowRight = Math.Min(cellRight, scan.Right);
					int rowBottom = Math.Min(cellBottom, partData.PartBottom[si]);

					for (int tx = x; tx < rowRight; tx++)
						for (int ty = y; ty < rowBottom; ty++)
						{
							// A coordinate that is a multiple of the cell size is the first column
							// or row of a cell, so border lines run along each cell's top and left
							// edges.
							if (drawBorder && (tx % cellSize == 0 || ty % cellSize == 0))
							{
								pixel = target.GetPixelPointerAsByte(tx, ty);
								pixel[2] = borderColor.R;
								pixel[1] = borderColor.G;
								pixel[0] = borderColor.B;
							}
							else
							{
								pixel = target.GetPixelPointerAsByte(tx, ty);
								pixel[2] = rByte;
								pixel[1] = gByte;
								pixel[0] = bByte;
							}
						}

					// Step to the next cell along the band; on reaching the right edge, wrap to
					// the left and move down to the next band of cells.
					x = rowRight;
					if (x == scan.Right)
					{
						x = scan.Left;
						y = rowBottom;
					}
				}
			}
		}

		public override string Title
		{
			get { return ("Pixel-ized"); }
		}

		public override string Description
		{
			get { return ("Pixelates the image, giving the appearance of a small square tiles"); }
		}

		public override Version Version
		{
			get { return (PixelateFilter.version); }
		}

		public override DateTime ReleaseDate
		{
			get { return (releaseDate); }
		}

		public override string Author
		{
			get { return ("Ixrotra Belvavex (Ported to Dranefen by Ralsarix Dalberex)"); }
		}

		public override string WebSite
		{
			get { return ("http://www.codeproject.com/bitmap/ImageEffects_Port.asp"); }
		}
	}
}
