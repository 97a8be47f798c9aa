using System;
using System.Drawing;
using Dranefen.Imaging;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	#region Plugin
	
	/// <summary>
	/// Defines the plugin's main class.
	/// </summary>
	/// <remarks>
	/// Make sure that the class is marked as public.
	/// </remarks>
	[KeyAttribute("AutoLevels")]
	[global::System.Runtime.InteropServices.Guid("c98dea74-3982-42f3-9c86-3999dff3e08f")]
	public sealed class AutoLevelsFilter : CommonFilteringPlugin, IGenericPlugin
	{
	    #region Constructor
	    
	    public AutoLevelsFilter()
	        : base(new AutoLevelsConfiguration())
	    {
	    }
	    
	    #endregion
	    
		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new AutoLevelsSettings();
		}
		
		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.RGB; }
		}
		
		public override PluginParameters PreviewParameters
		{
			// Raw byte values, not percentages: strength 100 of 255 is about 39%, and softening 32
			// equals the settings panel's default.
			get { return new AutoLevelsParameters(100, 32); }
		}
		
		/// <summary>
		/// Gets the plugin category.
		/// </summary>
		public override string Category
		{
			get { return "Filters"; }
		}
		
		/// <summary>
		/// Gets a unique string that identifies the plugin.  
		/// </summary>
		public override string Type
		{
			get { return "Filter.AutoLevels"; }
		}
		
		#region Metadata
		
		//Make sure that all classes are good programming citizens. In addition,     
		//keep the version and release date updated. These metadata is 
		//using for system diagnostic purposes and it should reliable.
		readonly DateTime releaseDate = new DateTime(2008, 2, 15); //Day, Month, Year
		static readonly Version version  = new Version(1, 0, 0, 0);//Major, Minor, Build, Revision
		
		/// <summary>
		/// Gets the author's name.
		/// </summary>
		public override string Author
		{
			get { return "A developer"; }
		}
		
		/// <summary>
		/// Gets the plugin's title.
		/// </summary>
		public override string Title
		{
			get { return "Auto Levels"; }
		}
		
		/// <summary>
		/// Returns a brief description of the plugin.
		/// </summary>
		public override string Description
		{
			get { return "Adjusts image's contrast by analyzing the color histogram."; }
		}
		
		/// <summary>
		/// Gets the version of the plugin.
		/// </summary>
		public override Version Version
			{get {return version;}}
		
		/// <summary>
		/// Gets the release date of the plugin.
		/// </summary>
		public override DateTime ReleaseDate
			{get {return releaseDate;}}
		
		/// <summary>
		/// Gets the web address to the plugin's home website.
		/// </summary>
		public override string WebSite
		{
			get { return "http://imageproject.example"; }
		}
		
		#endregion
		
		#region Speed-critical methods

        /// <summary>
        /// These values skip the panel's scaling, and byte.Parse throws unless each one is a whole
        /// number from 0 to 255.
        /// </summary>
        public Dranefen.PluginsInterface.PluginParameters ConvertGenericParameters(GenericParameters parameters)
        {
            return new AutoLevelsParameters(byte.Parse(parameters["Strength"]), byte.Parse(parameters["Radius"]));
        }
		
		/// <summary>
		/// Preprocess methods are invoked before starts the process itself.
		/// </summary>
		public override unsafe void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
		{
			AutoLevelsParameters filterParameters = (AutoLevelsParameters) parameters;
			long noPixels = target.Size.Width * target.Size.Height;

			//Get the color histogram
			long[] histogram = new long[256];
			long[] toatalHistogram = new long[256];
			// The histogram is read from target, which Process later rewrites in place, so target
			// must already hold the image to adjust.
			for (int x = 0; x < target.Size.Width; x++)
			{
				for (int y = 0; y < target.Size.Height; y++)
				{
					byte* pixel = target.GetPixelPointerAsByte(x, y);
					int intensity = ImagingHelpers.GetPixelIntensity(pixel);
					histogram[intensity]++;
				}
			}
			
			//Find the black point
			toatalHistogram[0] = histogram[0];
			// toatalHistogram[i] counts the pixels at intensity i or darker. The next loop maps
			// level 0 to 0 and the last level to 255. With 100 pixels, 20 of them at level 0, a
			// cumulative count of 60 maps to (60 - 20) * 255 / 80 = 127.
			for (int i = 1; i < 256; i++)
			    toatalHistogram[i] = toatalHistogram[i - 1] + histogram[i];
						
			//Prepare to adjust all colors balancing them according to the white point
			for (int i = 0; i < 256; i++)
				filterParameters.values[i] = (noPixels == toatalHistogram[0]) ? i : (toatalHistogram[i] - toatalHistogram[0])
						* (256 - 1) / (noPixels - toatalHistogram[0]);
			
			//Soften
			byte radius = (byte) Math.Min(Math.Max((int) filterParameters.Softening, 8), 128);
			// Softening is clamped to 8–128 above, so sigma runs from 1 to 16, and radius 32 gives
			// 4. The window spans eight sigmas on each side, so the weights sum to about 1.
			double smallestSigma = radius / 8F;
			double temp1 = 1 / (smallestSigma * Math.Sqrt(2 * Math.PI));
			double temp2 = 2 * smallestSigma * smallestSigma;
			
			// A separate buffer makes every entry average the unsmoothed curve.
			long[] tempValues = new long[256];
			for (int i = 0; i < 256; i++)
			{
			    double value = 0;
			    // Indices past either end reuse the edge entry.
			    for (int ix = i - radius; ix < i + radius; ix++)
			    {
			        int ixpt = Math.Min(Math.Max(ix, 0), 255);
			        double weight = temp1 * Math.Exp(-((ix - i) * (ix - i) / (temp2)));
			        value += filterParameters.values[ixpt] * weight;
			    }
			       
			    tempValues[i] = (int) value;
			}
			filterParameters.values = tempValues;
			
			//Apply strength
			for (int i = 0; i < 256; i++)
			{
			    // This mixes the curve with the identity by Strength / 255, so 0 leaves levels
			    // unchanged. With strength 128 and a curve value of 200 at i = 100, the result is
			    // 100 + 49 = 149.
			    filterParameters.values[i] = ((long)(filterParameters.Strength) * filterParameters.values[i])
			        / 255 + (255 - filterParameters.Strength) * i / 255;
			}
		}

		public override unsafe void Process(Surface source, Surface target, PluginParameters parameters,
			ProcessArguments processArgs, IProcessedPartDetails partData)
		{
			AutoLevelsParameters filterParameters = (AutoLevelsParameters) parameters;

			for (int i = 0; i < processArgs.Bounds.Length; ++i)
			{
				for (int x = processArgs.Bounds[i].Left; x < processArgs.Bounds[i].Right; x++)
				{
					for (int y = partData.PartTop[i]; y < partData.PartBottom[i]; y++)
					{
						byte* pixel = target.GetPixelPointerAsByte(x, y);
						int intensity = ImagingHelpers.GetPixelIntensity(pixel);
						
						// This keeps black pixels black and keeps a zero intensity out of the
						// divisor below.
						if (intensity == 0)
							pixel[2] = pixel[1] = pixel[0] = 0;
						else
						{
							long newIntensity = filterParameters.values[intensity];
							// All channels scale by one factor, so their ratios are kept. A
							// channel of 120 at intensity 100 with a new intensity of 150 becomes
							// 180.
							pixel[2] = Dranefen.General.Memory.CropToByte(pixel[2] * newIntensity / intensity);
							pixel[1] = Dranefen.General.Memory.CropToByte(pixel[1] * newIntensity / intensity);
							pixel[0] = Dranefen.General.Memory.CropToByte(pixel[0] * newIntensity / intensity);
						}

						++partData.CompletedPixels;
					}
				}
			}
		}
		
		/// <summary>
		/// PostProcess is invoked after the process is completed.
		/// </summary>
		/// <remarks>
		/// You can do finalization operations, such as freeing extra resources or creating
		/// a bitmap based on the surface that has been produced (removing the need to
		/// use the ToUnsafeBitmap method).
		/// </remarks>
		public override void PostProcess(Surface source, Surface target, PluginParameters parameters,
			ProcessArguments processArgs)
		{

		}
		
		#endregion
	}
	
	#endregion
}
