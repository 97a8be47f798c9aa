/*
 * A hidden plugin that paints one color over every pixel in the processed bounds.
 * FillColorParameters supplies the color, built either from HSV components or from a Color,
 * together with a flag that chooses whether alpha is overwritten too. Each pixel is written on its
 * own with no reads, so threads need no coordination beyond their row ranges.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;

using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.General.Controls;
using Dranefen.Imaging;

namespace Dranefen.Plugins.Filtering
{
	[KeyAttribute( "Fill" )]
	[Guid( "6ceab6e1-f2c6-4c51-ac9e-9903558c5f8b" )]
	public sealed class FillColorFilter : CommonFilteringPlugin
	{
		private readonly DateTime releaseTime = new DateTime( 2007, 10, 14 );

		public FillColorFilter()
            : base( null )
		{
		}

		#region PluginsInterface implementation

		public override bool Browsable
		{
			get
			{
				return false;
			}
		}

		public override string Type
		{
			get
			{
				return "Fill";
			}
		}

		public override string Category
		{
			get
			{
				return "Colors";
			}
		}

		private static readonly Version version = new Version( 1, 0, 0, 0 );

		#endregion

		#region FilteringPlugin

		public override bool MultiThreaded
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Each thread writes only the rows from PartTop[i] to PartBottom[i] that its part data
		/// assigns to it in every bound rectangle.
		/// </summary>
		public override unsafe void Process( Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData )
		{
			FillColorParameters p = (FillColorParameters)parameters;
			Rectangle[] bounds = processArgs.Bounds;
			bool useAlpha = p.AffectAlphaChannel;
			Color col = p.FillColor;

			for ( int i = 0; i < bounds.Length; i++ )
			{
				Rectangle region = bounds[ i ];
				int bottom = partData.PartBottom[ i ];
				for ( int x = region.Left; x < region.Right; x++ )
				{
					for ( int y = partData.PartTop[i]; y < bottom; y++ )
					{
						// With the flag set, the whole 32-bit value from ToArgb is stored, alpha
						// included. Otherwise only bytes 2, 1 and 0 (red, green, blue) change, and
						// the pixel keeps its own alpha.
						if ( useAlpha )
						{
							*target.GetPixelPointerAsInt( x, y ) = col.ToArgb();
						}
						else
						{
							byte* pixelPointer = target.GetPixelPointerAsByte( x, y );
							*( pixelPointer + 2 ) = col.R;
							*( pixelPointer + 1 ) = col.G;
							*( pixelPointer ) = col.B;
						}
						// Counts one pixel per write, for progress reporting.
						partData.CompletedPixels++;
					}
				}
			}
		}

		#endregion

		#region IPlugin Members

		public override string Author
		{
			get
			{
				return "Example Imaging Corporation";
			}
		}

		public override string Title
		{
			get
			{
				return "Fill";
			}
		}

		public override string Description
		{
			get
			{
				return "Fills the image with a color";
			}
		}

		public override Version Version
		{
			get
			{
				return version;
			}
		}

		public override DateTime ReleaseDate
		{
			get
			{
				return this.releaseTime;
			}
		}

		public override string WebSite
		{
			get
			{
				return "http://www.imaging.example";
			}
		}
		#endregion
	}



	public sealed class FillColorParameters : PluginParameters
	{
		private Color fillColor;
		private bool affectAlphaChannel;

		/// <summary>
		/// Converts the three components with ImagingHelpers.HSVtoRGB. Color.FromArgb with three
		/// bytes gives an opaque color, and since the flag is false, the image's alpha is left
		/// untouched.
		/// </summary>
		public FillColorParameters( float hue, float saturation, float lightness ) :
			base()
		{
			byte r = 0;
			byte g = 0;
			byte b = 0;
			ImagingHelpers.HSVtoRGB( hue, saturation, lightness, ref r, ref g, ref b );
			this.fillColor = Color.FromArgb( r, g, b );
			this.affectAlphaChannel = false;
		}

		/// <summary>
		/// Keeps the color as given, alpha included, and Process writes that alpha only when
		/// affectAlphaChannel is true.
		/// </summary>
		public FillColorParameters( Color fillColor, bool affectAlphaChannel ) :
			base()
		{
			this.fillColor = fillColor;
			this.affectAlphaChannel = affectAlphaChannel;
		}

		public Color FillColor
		{
			get
			{
				return fillColor;
			}
		}

		public bool AffectAlphaChannel
		{
			get
			{
				return this.affectAlphaChannel;
			}
		}
	}
}
