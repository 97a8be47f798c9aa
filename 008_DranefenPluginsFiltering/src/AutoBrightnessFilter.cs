using System;
using System.Runtime.InteropServices;
using Dranefen.Imaging;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.General;
using Dranefen.GUI;

namespace Dranefen.Plugins.Filtering {
	/// <summary>
	/// Simple auto brightness filter.
	/// </summary>
	/// <remarks>
	/// Image autobrightness algorithm is quite simple. The intensity of each pixel is computed and a histogram
	/// is formed after that. The histogram is then applied to the image with respect
	/// to lower and upper limits which are constructed from the histogram itself.
	/// </remarks>
	[KeyAttribute("AutoBrightness")]
	[Guid("ca36d82d-8151-43a5-bce6-f6305543d250")]
	public sealed class AutoBrightnessFilter : CommonFilteringPlugin, IGenericPlugin {

		#region Plugins members (settings, description, preview, parameters conversion

		/// <summary>
		/// Manifest version.
		/// </summary>
		private static readonly Version _versionManifest = new Version(1, 0, 0, 0);
		/// <summary>
		/// Manifest release date.
		/// </summary>
		private readonly DateTime _releaseDateManifest = new DateTime(2007, 10, 14);

		/// <summary>
		/// Create new instance of the plug-in.
		/// </summary>
		public AutoBrightnessFilter()
			: base(new AutoBrightnessConfiguration()) {
		}

		/// <summary>
		/// Creates plug-in settigns editor dialog designer provider.
		/// </summary>
		/// <returns>Plug-in settigns editor dialog designer provider.</returns>
		public override PluginSettingsEditor CreateSettingsDialog() {
			return new AutoBrightnessSettings();
		}

		public override PreviewImageTypes PreviewImageType {
			get { return PreviewImageTypes.BeforeAndAfter; }
		}

		/// <summary>
		/// Plug-in preview parameters.
		/// </summary>
		public override PluginParameters PreviewParameters {
			// Preview always uses sensitivity 0.025.
			get { return new AutoBrightnessParameters(0.025f); }
		}

		/// <summary>
		/// Gets the name of plug-ins category.
		/// </summary>
		public override string Category {
			get { return "Adjustment"; }
		}
		/// <summary>
		/// Gets the name of plug-in type.
		/// </summary>
		/// <remarks>
		/// Plug-in type name should be the same for different revisional versions of a plug-in. Should not contain
		/// version specific information.
		/// </remarks>
		public override string Type {
			get { return "Auto brightness"; }
		}

		#endregion

		#region Actual Process implementation

		/// <summary>
		/// Called right before it all begins. Calculates the brightness limits and stores them in the parameters.
		/// </summary>
		/// <param name="target">Image whose histogram is calculated.</param>
		/// <param name="parameters">Settings of this plug-in.</param>
		public override unsafe void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs) {
			// Limits are written into the parameters object here and read back by Process, so this
			// must run first. With the constructor defaults of 255 and 0, the range would be
			// inverted.
			AutoBrightnessParameters param = (AutoBrightnessParameters) parameters;
			byte minLimit = 255, maxLimit = 0;
			#region Calculating limits
			byte value;
			long[] hist = new long[256];
			// The histogram is built from target, the same surface that Process later rewrites.
			for (int x = 0; x < target.Size.Width; x++)
				for (int y = 0; y < target.Size.Height; y++) {
					byte* pixel = target.GetPixelPointerAsByte(x, y);
					value = (byte) ImagingHelpers.GetPixelIntensity(pixel);
					hist[value]++;
				}
			long tolerance = target.Size.Width * target.Size.Height;
			// tolerance / 256 is integer division done before scaling. A 640x480 image gives
			// 307200 / 256 = 1200, and sensitivity 0.025 makes a threshold of 30 pixels. Below 256
			// pixels the threshold is 0, so any nonempty bin counts.
			long limit = (long) (param.Sensitivity * (tolerance / 256));
			minLimit = 255;
			// Scanning downward keeps overwriting, so minLimit ends at the lowest bin in 0..127
			// above the threshold, or stays 255 if none qualifies.
			for (int i = 127; i >= 0; i--)
				if (hist[i] > limit)
					minLimit = (byte) i;
			maxLimit = 0;
			// Scanning upward leaves maxLimit at the highest qualifying bin in 128..255, or 0 if
			// none qualifies.
			for (int i = 128; i <= 255; i++)
				if (hist[i] > limit)
					maxLimit = (byte) i;
			// Clamping keeps min at most 127 and max at least 128, so Process always divides by at
			// least 1.
			param.SetMinLimit(Math.Min(minLimit, (byte) 127));
			param.SetMaxLimit(Math.Max(maxLimit, (byte) 128));
			#endregion
		}

		/// <summary>
		/// Core of plug-in filter. Called when the actual calculations must take place.
		/// </summary>
		/// <param name="target">Image which pixels to manipulate withing the filter's limits.</param>
		/// <param name="parameters">Plug-in parameters.</param>
		/// <param name="processArgs">Processing arguments (process bounds)</param>
		/// <param name="partData">Details of the processed part and its progress.</param>
		public override unsafe void Process(Surface source,Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData) {
			// Getting actual parameters of the filter
			AutoBrightnessParameters param = (AutoBrightnessParameters) parameters;

			for (int k=0;k<processArgs.Bounds.Length;k++)
			for (int x = processArgs.Bounds[k].Left; x < processArgs.Bounds[k].Right; x++)
				for (int y = partData.PartTop[k]; y < partData.PartBottom[k]; y++) {
					byte* pixel = target.GetPixelPointerAsByte(x, y);
					int value = ImagingHelpers.GetPixelIntensity(pixel);
					// Maps intensity linearly from [min, max] onto [0, 255]. With limits 20 and
					// 220, intensity 120 becomes 255 * 100 / 200 = 127. Intensities below min give
					// a negative target.
					int middle = (int) ((255.0f * (value - param.GetMinLimit())) / (param.GetMaxLimit() - param.GetMinLimit()));
					// Zero intensity is handled separately so the channels are never divided by
					// zero.
					if (value == 0) {
						pixel[0] = pixel[1] = pixel[2] = 0;
					}
					else {
						// Every channel is scaled by the same ratio middle / value, which keeps
						// the channel proportions. The product is formed before the integer
						// division.
						pixel[2] = Memory.CropToByte(pixel[2] * middle / value);
						pixel[1] = Memory.CropToByte(pixel[1] * middle / value);
						pixel[0] = Memory.CropToByte(pixel[0] * middle / value);
					}
					partData.CompletedPixels++;
				}
		}

		/// <summary>
		/// Called when the image was changed by all plugins.
		/// </summary>
		public override void PostProcess(Surface source,Surface target, PluginParameters parameters, ProcessArguments processArgs) {
		}
		#endregion

		#region IPluginMetadata implementation
		/// <summary>
		/// Gets the name of plug-in author.
		/// </summary>
		public override string Author {
			get { return "Events"; }
		}
		/// <summary>
		/// Name of plug-in.
		/// </summary>
		public override string Title {
			get { return "Auto brightness v1.0"; }
		}
		/// <summary>
		/// Short description of plug-in function.
		/// </summary>
		public override string Description {
			get { return "Adjusts brightness of an image using auto-limit technology."; }
		}
		/// <summary>
		/// Version of plug-in manifest.
		/// </summary>
		public override Version Version {
			get { return _versionManifest; }
		}
		/// <summary>
		/// Gets the date of plug-in release.
		/// </summary>
		public override DateTime ReleaseDate {
			get { return _releaseDateManifest; }
		}

		public override string WebSite {
			get { return "http://www.getpaint.net/redirect/plugins.html"; }
		}
		#endregion

		#region IGenericPlugin implementation

		public PluginParameters ConvertGenericParameters(GenericParameters parameters) {
			// float.Parse follows the current culture and throws on malformed text.
			return new AutoBrightnessParameters(float.Parse(parameters["Sensitivity"]));
		}

		#endregion
	}
}
