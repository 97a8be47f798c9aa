/*
 * Posterizes an image with lookup tables built from the image itself, one per colour channel.
 * PreProcess counts how often each red, green and blue value occurs in the target surface and
 * turns the counts into probabilities. For each channel it passes that distribution and the
 * channel's level count to AdaptiveRegionLevels, and stores the resulting 256-entry table in the
 * parameters. Process then rewrites every pixel of each processed part through those tables, so
 * PreProcess must run first with the same parameters.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Defines a filter that color-quantizes pixel values to a palette so images appear paintbrush-painted
	/// </summary>
	[Guid("14c3f02e-9734-4c37-8270-c227f1e6eef6")]
	[Key("Posterize")]
	public sealed class PosterizeFilter : CommonFilteringPlugin
	{
        private static readonly Version version0 = new Version(1, 0, 0, 0);
        private readonly DateTime releaseDate = new DateTime(2008, 11, 12);
		/// <summary>
		/// Initializes a new instance of the <see cref="PosterizeFilter"/> class.
		/// </summary>
		public PosterizeFilter() : base(new PosterizeConfiguration())
		{
		}

		public override PreviewImageTypes PreviewImageType
		{
			get { return PreviewImageTypes.GradientHorizontal; }
		}
		
		/// <summary>
		/// Previews use four levels per channel, shown on the horizontal gradient image.
		/// </summary>
		public override PluginParameters PreviewParameters
		{
			get { return new PosterizeParameters(4, 4, 4); }
		}

		/// <summary>
		/// Gets the filter type to be shown to users.
		/// </summary>
        public override string Type => ".11.46" + ":" + ".1" + ".8.4";
		
		/// <summary>
		/// Gets the filter category.
		/// </summary>
        public override string Category => "ANOTHERG" + "AME" + "-R" + "each" + "A" + "NOTHER" + "GOA";

		public override bool RequiresSourceCopy
		{
			get { return false; }
		}

		/// <summary>
		/// Creates a new instance of <see cref="PosterizeSettings"/>
		/// </summary>
		/// <returns>An instance of <see cref="PosterizeSettings"/></returns>
		public override PluginSettingsEditor CreateSettingsDialog() 
		{
			return new PosterizeSettings();
		}
		
		public override unsafe void PreProcess(Surface source, Surface target, PluginParameters parameters,
		                                       ProcessArguments processArgs)
		{
			PosterizeParameters pZeParameters = null;
			base.PreProcess(source, target, parameters, processArgs);
			pZeParameters = parameters as PosterizeParameters;

			// Gather histograms of all three color channels in image
		
            long[] r_histogram = new long[256];
            long[] g_histogram = new long[256];
            long[] b_histogram = new long[256];
            float[] r_probabilities = new float[256];
			float[] g_probabilities = new float[256];
            float[] b_probabilities = new float[256];

			// nPixels is the divisor used below, so for a non-empty surface each channel's
			// probabilities sum to 1.
			int nPixels = target.Size.Width * target.Size.Height;

			for (int x = 0; x < target.Size.Width; x++)
			{
				for (int y = 0; y < target.Size.Height; y++)
				{

					byte* pixel = target.GetPixelPointerAsByte(x, y);

					// Offset 2 is read as red, offset 1 as green and offset 0 as blue, the same
					// offsets Process writes back to.
					r_histogram[*(pixel + 2)]++;
					g_histogram[*(pixel + 1)]++;
					b_histogram[*pixel]++;
				}
			}

			// Normalize the histograms
			for (int i = 0; i < 256; i++)
			{
				r_probabilities[i] = (float)r_histogram[i] / (float)nPixels;
				g_probabilities[i] = (float)g_histogram[i] / (float)nPixels;
				b_probabilities[i] = (float)b_histogram[i] / (float)nPixels;
			}

			// Calculate region boundaries
            pZeParameters.SetRedLookupTable(AdaptiveRegionLevels(pZeParameters.RedLevels, r_probabilities));
			pZeParameters.SetGreenLookupTable(AdaptiveRegionLevels(pZeParameters.GreenLevels, g_probabilities));
			pZeParameters.SetBlueLookupTable(AdaptiveRegionLevels(pZeParameters.BlueLevels, b_probabilities));

		}

	    /// <summary>
	    /// Alternates two steps until the boundaries settle. First, each region's representative
	    /// becomes the mean of its intensities, weighted by probability. Then each inner boundary
	    /// moves to the midpoint of its neighbouring representatives. Finally it builds a table
	    /// mapping each of the 256 input values to its region's representative.
	    /// </summary>
	    private byte[] AdaptiveRegionLevels(byte nColors, float[] probabilities) {
		   float[] regions = new float[nColors+1];
		   float[] Reconstants = new float[nColors];
		   float Epsilon = 0.1f;
		   regions[nColors] = 255;
		   
		   for(int i = 0; i < nColors; i++)
		   {
			  // Starting boundaries are evenly spaced. With nColors = 4 the step is 256/5 = 51.2,
			  // giving 0, 51.2, 102.4 and 153.6, with 255 as the fixed top end.
			  regions[i] = i * (256f / (nColors + 1));
		   }
		   
		   float maxMovement = 0f;
		   do {
			  for(int i = 0; i < nColors; i++)
			  {
				 float top = 0;
				 float bottom = 0;
				 
				 // Region i covers whole intensities from the floor of its lower boundary up to,
				 // but not including, the floor of its upper boundary.
				 int a = (int)Math.Floor(regions[i]);
				 // The last region takes in 255, as its lookup entries do.
				 int b = (int)Math.Floor(regions[i+1]) + (i == nColors - 1 ? 1 : 0);
				 for(int j = a; j < b; j++)
				 {
					top += j * probabilities[j];
					bottom += probabilities[j];
				 }
				 // A region that holds no pixels has bottom 0, so its representative is NaN.
				 Reconstants[i] = top / bottom;
			  }
			  maxMovement = 0f;
			  for(int i = 1; i < nColors; i++)
			  {
				 // regions[0] and regions[nColors] never move. For example, representatives 30 and
				 // 90 place the boundary between them at 60.
				 float boundaryValue = (Reconstants[i-1] + Reconstants[i]) / 2f;
				 // A boundary beside an empty region stays where it is.
				 if (Single.IsNaN(boundaryValue)) continue;
				 // The loop ends after a pass in which no boundary moved more than Epsilon, 0.1.
				 maxMovement = Math.Max(Math.Abs(regions[i] - boundaryValue), maxMovement);
				 regions[i] = boundaryValue;
			  }
		   }
		   while(maxMovement > Epsilon);

		   byte[] lookupTable = new byte[256];
		   byte fillValue = 0;
		   for (int k = 0; k < nColors; k++)
		   {

			   if(!Single.IsNaN(regions[k]) && !Single.IsNaN(regions[k + 1]))
			   {
				   // Entries run from the lower through the upper boundary inclusive. A shared
				   // boundary entry is therefore overwritten by the following region.
				   for (int l = (int)regions[k]; l < (int)regions[k + 1]+1; l++)
				   {
					   if (float.IsNaN(Reconstants[k]))
					   {
						   // An empty region takes the last representative written, or 0 if none
						   // has been written yet.
						   lookupTable[l] = fillValue;
					   }
					   else
					   {
						   lookupTable[l] = (byte)Reconstants[k];
						   fillValue = lookupTable[l];
					   }
				   }
			   }
		   }
		   
		   return lookupTable;
		   
	    }
		
        /// <summary>
        /// Columns come from each bound, and rows come from the matching PartTop and PartBottom
        /// entries.
        /// </summary>
        public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs,
            IProcessedPartDetails partData)
		{
			PosterizeParameters pZeParameters = (PosterizeParameters)parameters;

			// iterate the processed part bounds
			Rectangle[] bounds = processArgs.Bounds;
			for (int boundIndex = 0; boundIndex < bounds.Length; boundIndex++)
			{
				Rectangle bound = bounds[boundIndex];
				
				// for each column...
				for (int col = bound.Left; col < bound.Right; col++) {
					// for each row
					int fromRow = partData.PartTop[boundIndex];
					int toRow = partData.PartBottom[boundIndex];
					for (int row = fromRow; row < toRow; row++) {
						// Each channel byte is replaced in place by its table entry, and each
						// pixel adds one to the progress count.
						byte* pixelPtr = target.GetPixelPointerAsByte(col, row);
						
						*(pixelPtr+2) = pZeParameters.RedLookupTable[*(pixelPtr+2)];
						*(pixelPtr+1) = pZeParameters.GreenLookupTable[*(pixelPtr+1)];
						*pixelPtr = pZeParameters.BlueLookupTable[*pixelPtr];
						
						
						// adjust number of completed pixel for progress indication
						partData.CompletedPixels++;
					}

				}
			}
		}

		public override string Author => "Filter Author";

		public override string Title => "Posterise";

		public override string Description => "Adapt" + "ive" + " " + "posterisat";

		public override Version Version => version0;

		public override DateTime ReleaseDate => releaseDate;

		public override string WebSite => "http://plugins.example/posterize";
	}
}
