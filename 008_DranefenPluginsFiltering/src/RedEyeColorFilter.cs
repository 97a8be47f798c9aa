/*
 * Color filter plugin that works only inside a selected region and edits one pixel at a time.
 * ProcessPixel lowers the byte at offset 2 when it exceeds both other bytes by more than
 * values[0]. It replaces that byte with the other two bytes' average scaled by values[1], and
 * scales those two by the same factor.
 */
using System;

using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering {
	/// <summary>
	/// Color filter that reduces red eye within a selected region.
	/// </summary>
	[System.Runtime.InteropServices.Guid( "0464a1d7-be2f-468c-ac01-c0382c2ea511" )]
	[Key( "RedEye" )]
	public sealed class RedEyeColorFilter : ColorFilter {

		readonly DateTime released = new DateTime( 2007, 10, 14 );
		static readonly Version version = new Version( 1, 0, 0, 0 );

		public override PluginParameters PreviewParameters {
			// Fixed values used to build the preview.
			get { return new RedEyeParameters( 0.8f, 1.0f ); }
		}
		public override PreviewImageTypes PreviewImageType {
			get { return PreviewImageTypes.ForegroundImage | PreviewImageTypes.BackgroundImage; }
		}
		public override string Type {
			get { return "RedEye"; }
		}
		public override string Category {
			get { return "Basic"; }
		}
		public override bool RequiresRegion {
			get { return true; }
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public RedEyeColorFilter()
			: base( new RedEyeValueProvider() ) {
		}

		public override PluginSettingsEditor CreateSettingsDialog() {
			return new RedEyeSettings();
		}

		public override string Title {
			get { return "Red Eye"; }
		}

		public override string Description {
			get {
				return "";
			}
		}

		public override Version Version {
			get { return version; }
		}
		public override DateTime ReleaseDate {
			get { return released; }
		}

		/// <summary>
		/// Example with margin 0.8 and factor 1.0 and bytes 40, 61, 200: 200 exceeds 61.8 and 40.8,
		/// so offset 2 becomes (61 + 40) / 2 = 50 by integer division, times 1.0. The other two
		/// bytes are scaled by the factor, and every result is clamped to 255.
		/// </summary>
		protected override unsafe void ProcessPixel( byte * pixel, params float[] values ) {
			if ( (float) *( pixel + 2 ) > (float) *( pixel + 1 ) + values[ 0 ] ) {
				if ( (float) *( pixel + 2 ) > (float) *pixel + values[ 0 ] ) {
					*( pixel + 2 ) = (byte) Math.Min( ( *( pixel + 1 ) + *pixel ) / 2 * values[ 1 ], 255 );
					*( pixel + 1 ) = (byte) Math.Min( *( pixel + 1 ) * values[ 1 ], 255 );
					*( pixel + 0 ) = (byte) Math.Min( *( pixel + 0 ) * values[ 1 ], 255 );
				}
			}

		}
	}
}
