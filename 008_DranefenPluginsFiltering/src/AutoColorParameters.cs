/*
 * Carries the two colours the auto-colour filter needs. The source light is fixed at construction,
 * from either a SourceLights preset or an explicit colour. The filter colour is written later by
 * AutoColorFilter.PreProcess through ApplyColor and read by Process. SourceLightToRGB is the
 * preset table, which the settings editor also uses to colour its swatch.
 */
using System.Drawing;

using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	public sealed class AutoColorParameters : PluginParameters
	{
		readonly Color sourceLight;
		/// <summary>
		/// Not readonly because ApplyColor fills it after construction; until then it holds
		/// default(Color), whose channels are all 0.
		/// </summary>
		Color filterColor;

		public AutoColorParameters(SourceLights sourceLight)
		{
			this.sourceLight = SourceLightToRGB(sourceLight);
		}

		public AutoColorParameters(Color sourceLightColor)
		{
			sourceLight = sourceLightColor;
		}

		internal Color FilterColor { get { return filterColor; } }
		/// <summary>
		/// Internal access lets code in this assembly write the measured average, while outside
		/// callers only supply the source light.
		/// </summary>
		internal void ApplyColor(Color newColor) { filterColor = newColor; }

		public Color SourceLightColor { get { return sourceLight; } }

		#region Light source types and RGB info

		// Ref: http://www.brockmann-consult.de/beam/doc/help/general/ColorManipulation.html
		public static Color SourceLightToRGB(SourceLights source)
		{
			// Each preset returns a fully opaque colour. AutoColorSettings casts its combo indexes
			// to this enum, so the item order there must line up with these values. Unlisted
			// values fall back to white, the same as Direct_Sunlight.
			switch (source)
			{
				case SourceLights.Candle:
					return Color.FromArgb(0xFF, 0xFF, 0x93, 0x29);
				case SourceLights.W40_Tungsten:
					return Color.FromArgb(0xFF, 0xFF, 0xC5, 0x8F);
				case SourceLights.W100_Tungsten:
					return Color.FromArgb(0xFF, 0xFF, 0xD6, 0xAA);
				case SourceLights.Halogen:
					return Color.FromArgb(0xFF, 0xFF, 0xF1, 0xE0);
				case SourceLights.Carbon_Arc:
					return Color.FromArgb(0xFF, 0xFF, 0xFA, 0xF4);
				case SourceLights.High_Noon_Sun:
					return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFB);
				case SourceLights.Direct_Sunlight:
					return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
				case SourceLights.Overcast_Sky:
					return Color.FromArgb(0xFF, 0xC9, 0xE2, 0xFF);
				case SourceLights.Clear_Blue_Sky:
					return Color.FromArgb(0xFF, 0x40, 0x9C, 0xFF);
				case SourceLights.Warm_Fluorescent:
					return Color.FromArgb(0xFF, 0xFF, 0xF4, 0xE5);
				case SourceLights.Standard_Fluorescent:
					return Color.FromArgb(0xFF, 0xF4, 0xFF, 0xFA);
				case SourceLights.Cool_White_Fluorescent:
					return Color.FromArgb(0xFF, 0xD4, 0xEB, 0xFF);
				case SourceLights.Full_Spectrum_Fluorescent:
					return Color.FromArgb(0xFF, 0xFF, 0xF4, 0xF2);
				case SourceLights.Grow_Light_Fluorescent:
					return Color.FromArgb(0xFF, 0xFF, 0xEF, 0xF7);
				case SourceLights.Black_Light_Fluorescent:
					return Color.FromArgb(0xFF, 0xA7, 0x00, 0xFF);
				case SourceLights.Mercury_Vapor:
					return Color.FromArgb(0xFF, 0xD8, 0xF7, 0xFF);
				case SourceLights.Sodium_Vapor:
					return Color.FromArgb(0xFF, 0xFF, 0xD1, 0xB2);
				case SourceLights.Metal_Halide:
					return Color.FromArgb(0xFF, 0xF2, 0xFC, 0xFF);
				case SourceLights.High_Pressure_Sodium:
					return Color.FromArgb(0xFF, 0xFF, 0xB7, 0x4C);
				default:
					return Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
			}
		}

		#endregion. LightSources .
	}
}
