/*
 * Applies an oil-paint effect: each target pixel takes the average colour of the most common
 * quantized intensity among the source pixels in a square window around it. OilPaintParameters
 * carries the window half-width and the number of intensity buckets, and can be rescaled for
 * reduced previews. Process walks each part row by row, left to right. Four histogram arrays are
 * shared across pixels, so interior pixels slide the window one column instead of rebuilding it.
 * max1 then picks the winning bucket before each pixel is written.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Dranefen.Imaging;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	// Parameters for the OilPaint plugin

	#region Parameters

	public sealed class OilPaintParameters : PluginParameters, IParameterScalable
	{
		/// <summary>
		/// Half-width of the sampling window, which spans from x - brushSize up to but not
		/// including x + brushSize.
		/// </summary>
		private int _brushSize;
		/// <summary>
		/// Highest bucket index, so the histograms have MaxIntensity + 1 entries.
		/// </summary>
		private byte _maxIntensity;

		public OilPaintParameters( int brushSize, byte maxIntensity )
		{
			_brushSize = brushSize;
			_maxIntensity = maxIntensity;
		}

		public byte MaxIntensity
		{
			get { return _maxIntensity; }
		}

		public int BrushSize
		{
			get { return _brushSize; }
		}

		// IParameterScalable Members

		public PluginParameters Scale( double ratio )
		{
			// Rounds the scaled brush size and clamps it to 1..128. For example, size 3 at ratio
			// 0.1 gives 0.3, which rounds to 0 and is raised to 1. The bucket count is left
			// unscaled.
			return new OilPaintParameters(
				(int) Math.Max( Math.Min( Math.Round( (double) _brushSize * ratio ), 128d ), 1d ),
				_maxIntensity );
		}
	}

	#endregion

	// The OilPaint plugin

	[Key( "OilPaint" )]
	[Guid( "52320a04-9097-4334-8828-7efbbb2fcd70" )]
	public sealed class OilPaintFilter : CommonFilteringPlugin
	{
		private readonly DateTime _releaseDate = new DateTime( 2007, 10, 14 );

		public OilPaintFilter( ) : base( new OilPaintConfiguration( ) )
		{

		}

		private static readonly Version _version = new Version( 1, 0, 0, 0 );

		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Reduced32BitImage; }
		}

		public override PluginParameters PreviewParameters
		{
			// Fixed small settings used when rendering previews.
			get { return new OilPaintParameters( 3, 5 ); }
		}

		public override string Type
		{
			get { return "xtw.filters.oilpaint"; }
		}

		public override string Category
		{
			get { return "xtw.categories.brush"; }
		}

		public override bool RequiresSourceCopy
		{
			// Process samples neighbours only from source and writes only to target, so the pixels
			// it reads are never its own output.
			get { return true; }
		}

		public override unsafe void Process( Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData )
		{
			OilPaintParameters oilPaintParameters = (OilPaintParameters) parameters;


			// One slot per intensity bucket, holding the channel sums and pixel counts for the
			// current window.
			int[] sumR = new int[oilPaintParameters.MaxIntensity + 1];
			int[] sumG = new int[oilPaintParameters.MaxIntensity + 1];
			int[] sumB = new int[oilPaintParameters.MaxIntensity + 1];
			int[] count = new int[oilPaintParameters.MaxIntensity + 1];

			byte intensity;
			byte maxHitIntensity = 0;

			byte* pSource;
			// Maps an intensity to a bucket index. With MaxIntensity 5, an intensity of 128 gives
			// 128 * 5 / 255 ≈ 2.51, which is truncated to bucket 2.
			float toByte = oilPaintParameters.MaxIntensity / 255.0f;

			int brushSize = oilPaintParameters.BrushSize;


			for ( int i = 0; i < processArgs.Bounds.Length; i++ )
			{
				Rectangle partBounds = processArgs.Bounds[i];

				// Rows come from the part's PartTop to PartBottom range, and columns from the
				// part's bounds.
				for ( int y = partData.PartBottom[i], earlyY = partData.PartTop[i]; earlyY < y; ++earlyY )
				{
					for ( int x = partBounds.Left, earlyX = partBounds.Right; x < earlyX; ++x )
					{
						// The sliding update relies on the histogram of pixel x - 1 in the same
						// row. Pixels up to Left + brushSize + 1 always take the rebuild branch,
						// so that state exists before sliding starts.
						if ( x > partBounds.Left + brushSize + 1 && earlyY >= partBounds.Top + brushSize && x < partBounds.Right - brushSize + 1 && earlyY < partBounds.Bottom - brushSize )
						{
							// If we are in the interior of the target surface and we are processing
							// a pixel at least one holding area away from either direction then we can use an optimization
							// that only requires 2 * brushSize area calculations per pixel, versus (2 * brushSize)^2


							for ( int v = earlyY - brushSize; v < earlyY + brushSize; ++v )
							{
								// Removes the column leaving on the left (x - brushSize - 1) and
								// adds the column entering on the right (x + brushSize - 1).
								// Offsets 2, 1 and 0 are used as red, green and blue.
								pSource = source.GetPixelPointerAsByte( x - brushSize - 1, v );

								intensity = (byte) ( ImagingHelpers.GetPixelIntensity( pSource[2], pSource[1], pSource[0] ) * toByte );
								--count[intensity];
								sumR[intensity] -= pSource[2];
								sumG[intensity] -= pSource[1];
								sumB[intensity] -= pSource[0];

								pSource = source.GetPixelPointerAsByte( x + brushSize - 1, v );

								intensity = (byte) ( ImagingHelpers.GetPixelIntensity( pSource[2], pSource[1], pSource[0] ) * toByte );
								++count[intensity];
								sumR[intensity] += pSource[2];
								sumG[intensity] += pSource[1];
								sumB[intensity] += pSource[0];
							}
						}
						else
						{
							// we are too close  to one of the edges to use the optimized algorithm.

							// We have to recompute the weight matrix for each pixel and we have to zero out the old data.
							for ( int i2 = 0; i2 < oilPaintParameters.MaxIntensity + 1; ++i2 )
								sumR[i2] = sumG[i2] = sumB[i2] = count[i2] = 0;


							// Clamps the window to the target bounds. Right and bottom stay
							// exclusive, so a pixel near an edge samples a smaller window.
							int left = ( x - brushSize < target.Bounds.Left ) ? target.Bounds.Left : x - brushSize;
							int right = ( x + brushSize >= target.Bounds.Right ) ? target.Bounds.Right : x + brushSize;
							int top = ( earlyY - brushSize < target.Bounds.Top ) ? target.Bounds.Top : earlyY - brushSize;
							int bottom = ( earlyY + brushSize < target.Bounds.Bottom ) ? earlyY + brushSize : target.Bounds.Bottom;

							for ( int u = left; u < right; ++u )
							{
								for ( int v = top; v < bottom; ++v )
								{
									pSource = source.GetPixelPointerAsByte( u, v );

									intensity = (byte) ( ImagingHelpers.GetPixelIntensity( pSource[2], pSource[1], pSource[0] ) * toByte );
									++count[intensity];
									sumR[intensity] += pSource[2];
									sumG[intensity] += pSource[1];
									sumB[intensity] += pSource[0];
								}
							}
						}

						// Find the most common intensity level
						maxHitIntensity = (byte) max1( count, 0, oilPaintParameters.MaxIntensity );

						// Render
						byte* pTarget = target.GetPixelPointerAsByte( x, earlyY );
						// Averages the channel sums of the winning bucket, and the cast truncates
						// the result.
						pTarget[2] = (byte) ( (float) sumR[maxHitIntensity] / count[maxHitIntensity] );
						pTarget[1] = (byte) ( (float) sumG[maxHitIntensity] / count[maxHitIntensity] );
						pTarget[0] = (byte) ( (float) sumB[maxHitIntensity] / count[maxHitIntensity] );
						// Counts one finished pixel toward the part's progress.
						partData.CompletedPixels += 1;

					}
				}
			}
		}


		public override PluginSettingsEditor CreateSettingsDialog( )
		{
			return new OilPaintSettings( );
		}

		public override string Author
		{
			get { return "http://paintapp.example/files/"; }
		}

		public override string Title
		{
			get { return "OilPaint"; }
		}

		public override string Description
		{
			get { return "Apply an oil painting effect"; }
		}

		public override Version Version
		{
			get { return _version; }
		}

		public override DateTime ReleaseDate
		{
			get { return _releaseDate; }
		}

		public override string WebSite
		{
			get { return "http://paintapp.example/files/"; }
		}

		// Find the index of the maximum value of an array between two indicies.
		private int max1( int[] array, int min, int max )
		{
			// Scans array[min..max] inclusively and keeps the first index holding the largest
			// value. For counts {0, 4, 4} it returns 1.
			int max1 = array[min];
			int max1index = min;
			for ( int i = min + 1; i <= max; ++i )
			{
				if ( array[i] > max1 )
				{
					max1index = i;
					max1 = array[i];
				}
			}

			return max1index;
		}

	}
}
