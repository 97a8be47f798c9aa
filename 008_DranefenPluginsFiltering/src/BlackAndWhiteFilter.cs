using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;
using Dranefen.Imaging;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.Plugins.Filtering;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Defines the plugin's main class.
	/// </summary>
	/// <remarks>
	/// Make sure that the class is marked as public.
	/// </remarks>
	[Guid("5fdb70c3-dd7a-4997-b7fa-ec805e3470c4")]
	[Key("BlackAndWhite")]
	public sealed class BlackAndWhiteFilter : ColorFilter
	{
		public BlackAndWhiteFilter()
		    : base(new BlackAndWhiteConfiguration())
		{
		}

		#region Metadata
		
		//Make sure that all classes are good programming citizens. In addition,     
		//keep the version and release date updated. These metadata is 
		//using for system diagnostic purposes and it should reliable.
		readonly DateTime releaseDate = new DateTime(2007, 10, 14); //Day, Month, Year
		static readonly Version version  = new Version(1, 0, 0, 0);//Major, Minor, Build, Revision
		
		/// <summary>
		/// Gets a unique string that identifies the plugin.  
		/// </summary>
		public override string Type
		{
			get {return "Filter.BlackAndWhite";}
		}
		
		/// <summary>
		/// Gets the plugin category.
		/// </summary>
		public override string Category
		{
			get {return "Filters";}
		}
		
		/// <summary>
		/// Gets the type of image following the preview.
		/// </summary>
		public override PreviewImageTypes PreviewImageType
		{
			get {return PreviewImageTypes.RGB;}
		}
		
		public override PluginSettingsEditor CreateSettingsDialog()
		{
			return new BlackAndWhiteSettings();
		}
		
		public override PluginParameters PreviewParameters
		{
			// A threshold of -1 makes PreProcess use the image's mean intensity as the midpoint.
			get {return new BlackAndWhiteParameters(-1, 0.5F);}
		}
		
		/// <summary>
		/// Gets the plugin's title.
		/// </summary>
		public override string Title
		{
			get {return "Black And White";}
		}
		
		/// <summary>
		/// Returns a brief description of the plugin.
		/// </summary>
		public override string Description
		{
			get {return "Converts colors to a grayscale according to the red and blue saturation.";}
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
		
		#endregion
		
		#region Speed-critical methods
		
		/// <summary>
		/// Preprocess methods are invoked before starts the process itself.
		/// </summary>
		public override unsafe void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
		{
			BlackAndWhiteParameters bwParameters = parameters as BlackAndWhiteParameters;
			
			//Create a frequency table for the pixels of the image
			long[] values = new long[256];
			
			int midPoint = bwParameters.WhiteThreshold;
			// The histogram is read from target.
			for (int x = 0; x < target.Size.Width; x++)
			{
				for (int y = 0; y < target.Size.Height; y++)
				{
					byte* pixel = target.GetPixelPointerAsByte(x, y);
					int intensity = ImagingHelpers.GetPixelIntensity(pixel);
					values[intensity]++;
				}
			}
			
			// A midpoint of -1 means the mean intensity is used. Half the pixels at 0 and half at
			// 200 give a midpoint of 100.
			if (midPoint == -1)
			{
				long totalPixels = target.Size.Width * target.Size.Height;
				double mean = 0;
				for (int i = 0; i < 256; i++)
					mean += i * ((double) values[i] / totalPixels);
				
				midPoint = (int)mean;
			}

			//The arctangent's range is narrow. Obtain the wider exponent to expand the range.
			float division = (float) (Math.Atan(128.0) / 128.0);
			// Each entry is atan(Contrast * (i - midPoint)) scaled by 128 / atan(128), plus 128.
			// The midpoint therefore maps to 128, and the curve levels off near 0 and 256. With
			// contrast 0.5, ten levels above the midpoint gives about 240.
			for (int i = 0; i < 256; i++)
				bwParameters.Get()[i] = (float) (Math.Atan(bwParameters.Contrast * (i - midPoint)) / division + 128.0) ;
		}

		///<summary>
		///Called when a pixel passes thru the process. If needed, the pixel values can
		///be changed and will be assigned to the target surface.
		///</summary>
		protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
		{
			// Intensity picks a table entry and all three channels get the same value, giving
			// gray. Entries can fall slightly outside 0–255 and go through CropToByte.
			float pixelValue = ImagingHelpers.GetPixelIntensity(pixel);
			byte blue = Dranefen.General.Memory.CropToByte(values[(byte)pixelValue]);
			byte red = blue;
			
			pixel[0] = blue;
			pixel[1] = red;
			pixel[2] = red;
		}
		
		#endregion
	}
}
