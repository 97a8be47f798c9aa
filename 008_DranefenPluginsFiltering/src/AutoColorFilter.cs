/*
 * Shifts every pixel's colour toward a chosen source light. PreProcess averages the three channel
 * bytes of the target surface over all requested bounds and stores that average in the shared
 * AutoColorParameters through ApplyColor. Process reads it back as FilterColor, so PreProcess must
 * run on the same parameters object first. Process turns the gap between the source light and that
 * average into per-channel offsets and adds them to each pixel, covering only the row span each
 * part is given so parts can run on separate threads.
 */
using System;
using System.Drawing;

using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.General;

namespace Dranefen.Plugins.Filtering
{
	[System.Runtime.InteropServices.Guid("d15c9686-3511-44e4-82aa-ce924a0c10fd")]
	[Key("AutoColor")]
	public sealed class AutoColorFilter : Dranefen.PluginsInterface.Filtering.CommonFilteringPlugin
	{
		public AutoColorFilter()
			: base(new AutoColorConfiguration())
		{
		}

		readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		static readonly Version version = new Version(1, 0, 0, 0);

		#region ILocalPlugin properties

		public override PreviewImageTypes PreviewImageType { get { return PreviewImageTypes.Surface; } }
		/// <summary>
		/// The preview uses Direct_Sunlight, which SourceLightToRGB maps to pure white.
		/// </summary>
		public override PluginParameters PreviewParameters { get { return new AutoColorParameters(SourceLights.Direct_Sunlight); } }
		public override string Type { get { return ap.cv(173319622); } }
		public override string Category { get { return ap.cv(173319668); } }
		public override bool MultiThreaded { get { return true; } }

		#endregion ILocalPlugin properties

		#region ISurfaceProcessor

		// Find the lighting offset
		public override unsafe void PreProcess(Dranefen.PluginsInterface.Filtering.Surface source, Dranefen.PluginsInterface.Filtering.Surface target,
			Dranefen.PluginsInterface.PluginParameters parameters, ProcessArguments processArgs)
		{
			AutoColorParameters settings = (AutoColorParameters) parameters;
			long red = 0, blue = 0, green = 0;
			long total = 0;
			byte* point;
			int x, y;

			// Every pixel of every rectangle counts equally toward total, so the result is a mean
			// over the whole requested area rather than one per part.
			foreach (Rectangle bounds in processArgs.Bounds)
			{
				for (x = bounds.Left; x < bounds.Right; x++)
				{
					for (y = bounds.Top; y < bounds.Bottom; y++)
					{
						point = target.GetPixelPointerAsByte(x, y);
						red += *(point + 2);
						blue += *(point + 1);
						green += *(point); //Same as (*(point + 0));
						total++;
					}
				}
			}

			// The byte at offset 2 becomes the R component, offset 1 the G component and offset 0
			// the B component, the same pairing Process uses when it adds offsets back.
			settings.ApplyColor(Color.FromArgb((byte) ((double) red / total), (byte) ((double) blue / total), (byte) ((double) green / total)));
		}

		public override unsafe void Process(Dranefen.PluginsInterface.Filtering.Surface source, Dranefen.PluginsInterface.Filtering.Surface target,
			Dranefen.PluginsInterface.PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			AutoColorParameters settings = (AutoColorParameters) parameters;
			byte red, blue, green, min;
			byte* point;
			int x, y;
			Rectangle[] bounds = processArgs.Bounds;

			// Negative gaps are clamped to 0, so a channel whose average already exceeds the
			// source light is never darkened.
			red = settings.SourceLightColor.R >= settings.FilterColor.R
				? (byte) (settings.SourceLightColor.R - settings.FilterColor.R) : (byte) 0;
			blue = settings.SourceLightColor.G >= settings.FilterColor.G
				? (byte) (settings.SourceLightColor.G - settings.FilterColor.G) : (byte) 0;
			green = settings.SourceLightColor.B >= settings.FilterColor.B
				? (byte) (settings.SourceLightColor.B - settings.FilterColor.B) : (byte) 0;

			// Subtracting the smallest offset leaves only the relative tint: with a white source
			// and an average of (200, 180, 150) the gaps 55, 75, 105 become 0, 20, 50, so overall
			// brightness is not lifted.
			min = red;
			if (blue < min)
				min = blue;
			if (green < min)
				min = green;

			red -= min;
			blue -= min;
			green -= min;

			for (int i = 0; i < bounds.Length; i++)
			{
				Rectangle bound = bounds[i];
				int bottom = partData.PartBottom[i];
				for (x = bound.Left; x < bound.Right; x++)
				{
					// Rows come from partData.PartTop and PartBottom for this part, not from the
					// rectangle's own top and bottom.
					for (y = partData.PartTop[i]; y < bottom; y++)
					{
						point = target.GetPixelPointerAsByte(x, y);
						*(point + 2) = (byte) Math.Max(Math.Min(*(point + 2) + red, 255), 0);
						*(point + 1) = (byte) Math.Max(Math.Min(*(point + 1) + blue, 255), 0);
						*(point) = (byte) Math.Max(Math.Min(*(point) + green, 255), 0);

						partData.CompletedPixels++;
					}
				}
			}
		}

		#endregion ISurfaceProcessor

		#region ISurfaceSettingsProvider

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new AutoColorSettings();
		}

		#endregion ISurfaceSettingsProvider

		#region IPluginDescriptor

		public override string Author { get { return ap.cv(173319628); } }
		public override string Title { get { return ap.cv(173319896); } }
		public override string Description { get { return ap.cv(173319977); } }
		public override Version Version { get { return version; } }
		public override DateTime ReleaseDate { get { return releaseDate; } }
		public override string WebSite { get { return ap.cv(173319699); } }

		#endregion IPluginDescriptor
	}
}
