using System;
using System.Drawing;
using System.Runtime.InteropServices;

using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;


namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Median filtering plugin
	/// </summary>
	[Guid("3906dc02-0f77-464e-b2a4-77ec338d5e2c")]
	[Key("Median")]
	public class MedianFilter : CommonFilteringPlugin
	{
		readonly DateTime date = new DateTime( 2007, 10, 14 );
		// version of the plugin
		static readonly Version versionValue = new Version( 1, 0, 0, 0 );

		public MedianFilter( ) : base( new MedianConfiguration( ) )
		{
		}

		// Browsable
		public override bool Browsable
		{
			get { return true; }
		}

		// PreviewImageType
		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Square; }
		}

		// PreviewParameters
		public override PluginParameters PreviewParameters
		{
			get { return new MedianParameters( 3, 1f ); }
		}

		// RequiresSourceCopy
		public override bool RequiresSourceCopy
		{
			get { return true; }
		}

		// Type of the plugin
		public override string Type
		{
			get { return "Filtering"; }
		}

		// Category of the plugin
		public override string Category
		{
			get { return "Builtin"; }
		}

		// Create settings editor dialog
		public override PluginSettingsEditor CreateSettingsDialog( )
		{
			return new MedianSettings( );
		}

		// Process filtering
		public unsafe override void Process( Surface source, Surface target,
			PluginParameters parameters, ProcessArguments processArgs,
			IProcessedPartDetails partData )
		{
			MedianParameters par = parameters as MedianParameters;

			// parameters must be a MedianParameters; any other type leaves par null and the first
			// use of par throws.
			int	radius = par.Radius;

			// create and clear histogram arrays
			int[] histogramR	= new int[256];
			int[] histogramG	= new int[256];
			int[] histogramB	= new int[256];

			byte*	source_base, p;
			// pix carries over between pixels. The sliding branch removes and adds one pixel per
			// row, so the count from the last rebuild stays valid.
			int		pix = 0;

			// Each pass covers the full width of its bounds, but only rows PartTop up to
			// PartBottom, exclusive.
			for ( int pass = 0; pass<processArgs.Bounds.Length; pass++ )
			{
				Rectangle bounds	= processArgs.Bounds[pass];
				int		 firstLine	= partData.PartTop[pass];
				int		 lastLine	= partData.PartBottom[pass];

				for ( int y = firstLine; y < lastLine; y++ )
				{
					for ( int x = bounds.Left; x < bounds.Right; x++ )
					{
						// Slide only while the window stays inside the bounds. The first pixel of
						// every row always fails this test, so each row starts from a full
						// rebuild.
						if ( ( x > bounds.Left + radius + 1 ) && ( y > bounds.Top + radius ) &&
							( x < bounds.Right - radius + 1 ) && ( y < bounds.Bottom - radius ) )
						{
							// move right, remove left values, add right values
							for ( int i = y - radius; i < y + radius; i++ )
							{
								// get pixel pointer and subtruct the pixel values
								source_base = source.GetPixelPointerAsByte( x - radius - 1, i );
								// Index 2 is red and index 0 is blue, matching the write-back
								// below; histogramB holds index 1.
								histogramR[source_base[2]]--;
								histogramB[source_base[1]]--;
								histogramG[source_base[0]]--;

								// get pixel pointer and add the pixel values
								source_base = source.GetPixelPointerAsByte( x + radius - 1, i );
								histogramR[source_base[2]]++;
								histogramB[source_base[1]]++;
								histogramG[source_base[0]]++;
							}
						}
						else
						{
							for ( int i = 0; i < 256; i++ )
							{
								histogramR[i] = histogramB[i] = histogramG[i] = 0;
							}

							// The window is the half-open range x-radius to x+radius, clipped to
							// the target. Radius 3 gives 6 by 6 = 36 pixels inside, fewer at
							// edges.
							int	left	= Math.Max( x - radius, target.Bounds.Left );
							int	right	= Math.Min( x + radius, target.Bounds.Right );
							int	top		= Math.Max( y - radius, target.Bounds.Top );
							int	bottom	= Math.Min( y + radius, target.Bounds.Bottom );

							pix	= 0;

							// here we should check for edges
							for ( int fx = left; fx < right; fx++ )
							{
								for ( int fy = top; fy < bottom; fy++ )
								{
									// set up a pointer to the first element of the source
									// that is overlayed by the filter mask
									source_base = source.GetPixelPointerAsByte( fx, fy );

									// update the histograms
									histogramR[source_base[2]]++;
									histogramB[source_base[1]]++;
									histogramG[source_base[0]]++;
									pix++;
								}
							}
						}

						// Histograms read only from source, so writing to target here leaves later
						// windows unchanged.
						p = target.GetPixelPointerAsByte( x, y );
						// With Strength 0.5, a median of 201 and an original of 100 give 150.5,
						// truncated to 150. Strength 1 writes the median alone.
						byte r = (byte)( par.Strength * GetMedianValue( histogramR, pix ) + ( 1 - par.Strength ) * p[2] );
						byte g = (byte)( par.Strength * GetMedianValue( histogramB, pix ) + ( 1 - par.Strength ) * p[1] );
						byte b = (byte)( par.Strength * GetMedianValue( histogramG, pix ) + ( 1 - par.Strength ) * p[0] );

						p[2] = r;
						p[1] = g;
						p[0] = b;

						// increase completed pixels amount
						partData.CompletedPixels++;
					}
				}
			}
		}

		// calculate the median value
		// within a specified histogram
		private byte GetMedianValue( int[] histogram, int pix )
		{
			// get the amount of processed pixels and divide it by 2
			int med = pix / 2;
			// Returns the first value whose running count exceeds pix / 2; with 36 pixels that is
			// the 19th smallest.
			int count = 0;

			// go thru all G possibilities
			for ( int i = 0; i < 256; i++ )
			{
				// for each G possibilitie get the amount of pixels present within the histogram
				count = count + histogram[i];

				// if this amount is biger then the half of the overlayed pixels amount
				// return the value you've stopped on as the median value
				if ( count > med ) return (byte)i;
			}

			// Reached only when the histogram holds no more than pix / 2 entries, for example when
			// pix is 0.
			return 0;
		}

		// Name of the filtering
		public override string Title
		{
			get { return "Median"; }
		}

		// Description
		public override string Description
		{
			get { return "Applies median filtering"; }
		}

		// Version of the plugin
		public override System.Version Version
		{
			get { return versionValue; }
		}

		public override DateTime ReleaseDate
		{
			get { return date; }
		}

		// Author
		public override string Author
		{
			get { return "Dranefen"; }
		}

		// WebSite
		public override string WebSite
		{
			get { return "https://plugins.example/"; }
		}
	}
}
