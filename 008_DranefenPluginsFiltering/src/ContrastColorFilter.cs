/*
 * Applies a contrast adjustment, one pixel at a time, by stretching or squeezing byte channels 0
 * to 2 around mid-grey. The factor arrives as values[0] from the parameters built by
 * ContrastSettings. Everything else here is fixed metadata that the plugin host reads.
 */
using System;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
	[KeyAttribute("Contrast")]
	[System.Runtime.InteropServices.Guid("e332378c-1975-42ab-8a1f-4295d6cab946")]
	public sealed class ContrastColorFilter : ColorFilter
	{
		#region Plugin Overrides

		/// <summary>
		/// Version of the contrast filter.
		/// </summary>
		private static readonly Version version = new Version(1, 0, 0, 0);

		private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

		#endregion

		public ContrastColorFilter() : base(new ContrastFilterFactory()) { }

		#region Plugin bass overrides

		public override PluginParameters PreviewParameters
		{
			// A factor of 2.0 doubles each channel's distance from mid-grey, so the preview shows
			// a clearly visible effect.
			get { return new ContrastParameters(2.0f); }
		}

		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.Part; }
		}

		public override string Type
		{
			get { return "Contrast"; }
		}

		public override string Category
		{
			get { return "Basic adjustments"; }
		}

		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new ContrastSettings();
		}

		public override string Title
		{
			get { return "Contrast"; }
		}

		public override string Description
		{
			get { return "Adjust image contrast"; }
		}

		public override Version Version
		{
			get { return ContrastColorFilter.version; }
		}

		public override DateTime ReleaseDate
		{
			get { return this.releaseDate; }
		}

		#endregion

		#region CommonFilteringPlugin Overrides

		/// <summary>
		/// Each channel is scaled to 0–1, moved so that 0.5 is zero, multiplied by the factor,
		/// moved back and clamped to 0–255, and the cast then truncates. For example, 100 with
		/// factor 2 gives ((0.392 - 0.5) * 2 + 0.5) * 255 ≈ 72.5, stored as 72, and 200 gives about
		/// 272.6, clamped to 255. Any byte past index 2 is left unchanged.
		/// </summary>
		protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
		{
			pixel[2] = (byte)Math.Min(Math.Max(0, (((pixel[2] / 255.0f - 0.5f) * values[0]) + 0.5f) * 255), 255);
			pixel[1] = (byte)Math.Min(Math.Max(0, (((pixel[1] / 255.0f - 0.5f) * values[0]) + 0.5f) * 255), 255);
			pixel[0] = (byte)Math.Min(Math.Max(0, (((pixel[0] / 255.0f - 0.5f) * values[0]) + 0.5f) * 255), 255);
		}

		#endregion
	}
}
