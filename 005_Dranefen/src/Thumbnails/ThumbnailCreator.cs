/*
 * Renders a thumbnail of an image into a new Bitmap, following a ThumbnailAttributes object. Every
 * overload leads to the four-argument FromImage. That method picks a frame, works out the output
 * size, fills the background, draws the source by fit type, overlays patterns and sets the result
 * to 96 DPI. FromFile decodes a file into a temporary bitmap, passes it through FromImage,
 * disposes it, and returns null on any failure.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using Dranefen.General;

namespace Dranefen.Thumbnails
{
	public static class ThumbnailCreator
	{
		/// <summary>
		/// Overloads that leave out arguments use new ThumbnailAttributes (128x128, proportional
		/// fit) and frame 0.
		/// </summary>
		public static Bitmap FromImage(Image sourceImage)
		{
			return FromImage(sourceImage, new ThumbnailAttributes(), 0);
		}
		public static Bitmap FromImage(Image sourceImage, int frame)
		{
			return FromImage(sourceImage, new ThumbnailAttributes(), frame);
		}
		public static Bitmap FromImage(Image sourceImage, ThumbnailAttributes thumbnailAttributes)
		{
			return FromImage(sourceImage, thumbnailAttributes, 0);
		}
		
		public static Bitmap FromImage(Image sourceImage, ThumbnailAttributes thumbnailAttributes, int frame)
		{
			if (sourceImage == null)
			{
                return null;
			}		
			
			// Frame 0, and any frame past the last, keep the image's current active frame.
			// Selecting a frame changes the active frame of the caller's image, using its first
			// frame dimension.
			if (frame > 0)
			{
				FrameDimension frameDimension = new FrameDimension(sourceImage.FrameDimensionsList[0]);

				//Gets the total number of frames in the .gif
				int frameCount = sourceImage.GetFrameCount(frameDimension);

				if (frame < frameCount)
				{
					sourceImage.SelectActiveFrame(frameDimension, frame);
				}
			}
			Size finalSize = thumbnailAttributes.Size;
			// This check runs before the ratios are computed, so the divisions below never divide
			// by zero; a blank 1x1 bitmap is returned instead.
			if (finalSize.Width <= 0 || finalSize.Height <= 0)
			{
				return new Bitmap(1,1);
			}
			Bitmap bitmap = null;

			float widthRatio = (float)sourceImage.Width / (float)finalSize.Width;
			float heightRatio = (float)sourceImage.Height / (float)finalSize.Height;

			// Shrinks one side so the output has the source's aspect ratio. Example: a 400x200
			// source with Size 128x128 gives 2 > 1 and widthRatio 3.125. The height becomes
			// (int)(200/3.125) = 64, so the output is 128x64.
			if (!thumbnailAttributes.LeaveEmptyRegions)
			{
				if (thumbnailAttributes.FitType == ThumbnailFitTypes.ProportionalFit)
				{
					if ((float)sourceImage.Width / (float)sourceImage.Height > (float)finalSize.Width / (float)finalSize.Height)
					{
						finalSize.Height = (int)(sourceImage.Height / widthRatio);
					}
					else
					{
						finalSize.Width = (int)(sourceImage.Width / heightRatio);
					}
				}
			}
			widthRatio = (float)sourceImage.Width / (float)finalSize.Width;
			heightRatio = (float)sourceImage.Height / (float)finalSize.Height;

			// Truncation above can reach 0 for very thin sources. For example, 1000x1 into 128x128
			// gives a height of (int)0.128 = 0.
			if (finalSize.Width <= 0 || finalSize.Height <= 0)
			{
				return new Bitmap(1,1);
			}
			bitmap = new Bitmap(finalSize.Width, finalSize.Height);
			// The source resolution is used while drawing. The result is then set to 96 DPI before
			// it is returned. A bitmap made in memory under Mono has no resolution (0), which
			// SetResolution refuses; the new one then keeps its own.
			if (sourceImage.HorizontalResolution > 0 && sourceImage.VerticalResolution > 0)
				bitmap.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);

			Graphics graphics = Graphics.FromImage(bitmap);
			graphics.InterpolationMode = thumbnailAttributes.InterpolationMode;
			// With a null brush the canvas stays transparent; FastAddPattern passes null here.
			if(thumbnailAttributes.BackgroundBrush != null)
			{
				graphics.FillRectangle(thumbnailAttributes.BackgroundBrush, new Rectangle(new Point(), finalSize));
			}

			int horizontalOffset = 0;
			int verticalOffset = 0;

			ImageAttributes imageAttributes = new ImageAttributes();
			// Mirrored tiling makes samples taken past the source's edges come from the image
			// itself. This keeps scaled borders from blending with transparent pixels.
			imageAttributes.SetWrapMode(WrapMode.TileFlipXY); 
			
			Rectangle fitRectangle;
			Size proportionalSize;
			Point point;
			
			if(thumbnailAttributes.UseNearestNeighborIfSmaller)
			{
				// Compares against the requested Size, not finalSize. A source narrower or shorter
				// than that size is scaled without smoothing.
				if(sourceImage.Size.Width < thumbnailAttributes.Size.Width || sourceImage.Size.Height < thumbnailAttributes.Size.Height)
				{
					graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
				}
			}
			if(sourceImage.Size == finalSize)
			{
				graphics.DrawImageUnscaled(sourceImage, Point.Empty);
			}
			switch(thumbnailAttributes.FitType)
			{
				case ThumbnailFitTypes.StretchToFit:
					graphics.DrawImage(	sourceImage, 
										new Rectangle(new Point(), finalSize),
										0,
										0,
										sourceImage.Width, 
										sourceImage.Height,
										GraphicsUnit.Pixel, 
										imageAttributes);
					break;
				// Crops a source region that has the canvas's aspect ratio and scales it to fill
				// the canvas. Example: 400x200 into 100x100 gives 1 < 2, so the region is 200x200.
				// When centered it starts at X = (400-200)/2 = 100, Y = 0.
				case ThumbnailFitTypes.FitWithoutStretch:
					fitRectangle = Rectangle.Empty;
					if ((float)finalSize.Width / (float)finalSize.Height < (float)sourceImage.Width / (float)sourceImage.Height)
					{
						fitRectangle.Size = new Size((int)Math.Ceiling(finalSize.Width * heightRatio), (int)Math.Ceiling(finalSize.Height * heightRatio));
					}
					else
					{
						fitRectangle.Size = new Size((int)Math.Ceiling(finalSize.Width * widthRatio), (int)Math.Ceiling(finalSize.Height * widthRatio));
					}

					// Offsets here are in source pixels; any alignment not matched keeps offset 0.
					switch (thumbnailAttributes.VerticalAlignment)
					{
						case VerticalAlignmentTypes.Center:
							verticalOffset = (sourceImage.Height - fitRectangle.Height) / 2;
							break;
						case VerticalAlignmentTypes.Bottom:
							verticalOffset = sourceImage.Height - fitRectangle.Height;
							break;
					}

					switch (thumbnailAttributes.HorizontalAlignment)
					{
						case HorizontalAlignmentTypes.Center:
							horizontalOffset = (sourceImage.Width - fitRectangle.Width) / 2;
							break;
						case HorizontalAlignmentTypes.Right:
							horizontalOffset = sourceImage.Width - fitRectangle.Width;
							break;
					}
					fitRectangle.Location = new Point(horizontalOffset, verticalOffset);

					graphics.DrawImage(sourceImage, new Rectangle(new Point(), thumbnailAttributes.Size),
						fitRectangle.X, 
						fitRectangle.Y,
						fitRectangle.Width,
						fitRectangle.Height,
						GraphicsUnit.Pixel, 
						imageAttributes);
					break;
				// Draws the source at its own pixel size. A larger source is clipped, and centered
				// or right/bottom offsets become negative.
				case ThumbnailFitTypes.NoResize:
					switch (thumbnailAttributes.HorizontalAlignment)
					{
						case HorizontalAlignmentTypes.Center:
							horizontalOffset = (finalSize.Width - sourceImage.Width) / 2;
							break;
						case HorizontalAlignmentTypes.Right:
							horizontalOffset = finalSize.Width - sourceImage.Width;
							break;
					}
					switch (thumbnailAttributes.VerticalAlignment)
					{
						case VerticalAlignmentTypes.Center:
							verticalOffset = (finalSize.Height - sourceImage.Height) / 2;
							break;
						case VerticalAlignmentTypes.Bottom:
							verticalOffset = finalSize.Height - sourceImage.Height;
							break;
					}
					graphics.DrawImageUnscaled(sourceImage, new Point(horizontalOffset, verticalOffset));
					break;
				// Any fit type not matched above, including ProportionalFit and DownscaleOnly,
				// lands here. The source is scaled to fit inside the canvas and keeps its aspect
				// ratio. Example: 400x200 into 128x128 fails 1 > 2, so widthRatio 3.125 gives
				// 128x64.
				default:
					proportionalSize = Size.Empty;
					if ((float)finalSize.Width / (float)finalSize.Height > (float)sourceImage.Width / (float)sourceImage.Height)
					{
						proportionalSize = new Size((int)Math.Ceiling(sourceImage.Width / heightRatio), (int)Math.Ceiling(sourceImage.Height / heightRatio));
					}

					else
					{
						proportionalSize = new Size((int)Math.Ceiling(sourceImage.Width / widthRatio), (int)Math.Ceiling(sourceImage.Height / widthRatio));
					}
					// DownscaleOnly keeps a source that already fits at its own size; for example,
					// 100x50 in 128x128 stays 100x50.
					if (thumbnailAttributes.FitType == ThumbnailFitTypes.DownscaleOnly && sourceImage.Width <= finalSize.Width && sourceImage.Height <= finalSize.Height)
					{
						proportionalSize = sourceImage.Size;
					}

					// In this branch horizontalOffset holds the Y offset and verticalOffset holds
					// the X offset. The Point below takes them in that order, so 128x64 centered
					// in 128x128 lands at (0, 32).
					switch (thumbnailAttributes.VerticalAlignment)
					{
						case VerticalAlignmentTypes.Center:
							horizontalOffset = (finalSize.Height - proportionalSize.Height) / 2;
							break;
						case VerticalAlignmentTypes.Bottom:
							horizontalOffset = finalSize.Height - proportionalSize.Height;
							break;
					}

					switch (thumbnailAttributes.HorizontalAlignment)
					{
						case HorizontalAlignmentTypes.Center:
							verticalOffset = (finalSize.Width - proportionalSize.Width) / 2;
							break;
						case HorizontalAlignmentTypes.Right:
							verticalOffset = finalSize.Width - proportionalSize.Width;
							break;
					}
					point = new Point(verticalOffset, horizontalOffset);

					graphics.DrawImage(	sourceImage, 
						new Rectangle(point, proportionalSize),
						0,
						0,
						sourceImage.Width, 
						sourceImage.Height,
						GraphicsUnit.Pixel, 
						imageAttributes);
					break;
			}

			// Each pattern is stretched over the whole canvas and drawn over the image, in list
			// order.
			if (thumbnailAttributes.Patterns.Count > 0)
			{
				foreach (Bitmap inner in thumbnailAttributes.Patterns)
				{
					graphics.DrawImage(	inner, 
											new Rectangle( 0, 0, finalSize.Width, finalSize.Height ),
											0,
											0,
											inner.Width, 
											inner.Height,
											GraphicsUnit.Pixel, 
											imageAttributes);
					
				}
			}
			graphics.Dispose();
			imageAttributes.Dispose();
			bitmap.SetResolution(96,96);
			return bitmap;
		}

		/// <summary>
		/// Defaults are new attributes, frame 0 and fast decoding, which skips validation of the
		/// image data.
		/// </summary>
		public static Bitmap FromFile(string imagePath)
		{
			return FromFile(imagePath, new ThumbnailAttributes(), 0, true);
		}
		public static Bitmap FromFile(string imagePath, int frame)
		{
			return FromFile(imagePath, new ThumbnailAttributes(), frame, true);
		}
		public static Bitmap FromFile(string imagePath, ThumbnailAttributes thumbnailAttributes)
		{
			return FromFile(imagePath, thumbnailAttributes, 0, true);
		}
		public static Bitmap FromFile(string imagePath, ThumbnailAttributes thumbnailAttributes, int frame)
		{
			return FromFile(imagePath, thumbnailAttributes, frame, true);
		}
		public static Bitmap FromFile(string imagePath, ThumbnailAttributes thumbnailAttributes, bool fast)
		{
			return FromFile(imagePath, thumbnailAttributes, 0, fast);
		}
		/// <summary>
		/// Returns null when the file cannot be opened or decoded, when the decoded image is not a
		/// Bitmap, or when FromImage throws. Exceptions are swallowed.
		/// </summary>
		public static Bitmap FromFile(string imagePath, ThumbnailAttributes thumbnailAttributes, int frame, bool fast)
		{
			FileStream file = null;
			Bitmap bitmap = null;
			Bitmap result = null;			
			try
			{
				file = File.OpenRead(imagePath);
				// The stream stays open until FromImage finishes, because GDI+ needs the stream of
				// an image loaded this way for the image's whole life.
				bitmap = Image.FromStream(file, true, !fast) as Bitmap;
				result = FromImage(bitmap, thumbnailAttributes, frame);
			}
			catch
			{
			}
			finally
			{
				if (file != null)
				{
					file.Close();
					file.Dispose();
				}
				// Only the decoded source is released; the returned thumbnail is a separate bitmap
				// that the caller owns.
				Memory.DisposeObject(bitmap);
			}
			if (result != null)
			{
				return result;
			}
			return null;
		}			
	}
}
