/*
 * Sepia colour filter plugin with no parameters or settings dialog of its own. ProcessPixel
 * overrides ColorFilter's per-pixel hook and rewrites each pixel's three colour bytes from a fixed
 * weighting of its original red, green and blue.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Sepia color filter. 
    /// </summary>
    [Dranefen.PluginsInterface.KeyAttribute("Sepia")]
    [Guid("7e687466-5c68-4123-b360-bc8e50088019")]
    public sealed class SepiaColorFilter : ColorFilter
    {
        #region PluginBase Members

        readonly System.DateTime releaseDate = new System.DateTime(2007, 10, 14);
        static readonly FilterConfiguration configuration = new FilterConfiguration("Sepia");
        static readonly Version version = new Version(1, 0, 0, 0);

        #endregion

        #region ImageFilterPluginBase Members
        
        /// <summary />
        public SepiaColorFilter()
            : base(new SepiaColorFilterConfiguration())
        {
        }

        /// <summary />
        public override string Type
        {
            get { return AutodetectPluginCategory.Image; }
        }

        /// <summary />
        public override string Category
        {
            get { return FilterCategories.Color; }
        }

        /// <summary />
        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.PixelarsData; }
        }
        #endregion

        #region PluginBase Members

        /// <summary />
        public override string Title
        {
            get { return "Sepia"; }
        }

        /// <summary />
        public override string Description
        {
            get { return "Makes Sepia photo from original photo"; }
        }

        /// <summary />
        public override Version Version
        {
            get { return version; }
        }

        /// <summary />
        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }
        #endregion

        /// <summary>
        /// Sepia tone: each channel becomes a warm-weighted mix of the original red, green and
        /// blue, clamped to 255. The filter takes no parameters.
        /// </summary>
        protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
        {
            // Bytes are laid out blue, green, red. All three are copied out first because each
            // output channel needs the original values, and writing red before reading it would
            // skew green and blue.
            float r = pixel[2];
            float g = pixel[1];
            float b = pixel[0];

            // All weights are positive, so only the upper clamp is needed. For white (255, 255,
            // 255), red and green clamp to 255, while blue becomes 0.937 × 255 = 238.9, which the
            // cast truncates to 238.
            pixel[2] = (byte)Math.Min(0.393f * r + 0.769f * g + 0.189f * b, 255f);
            pixel[1] = (byte)Math.Min(0.349f * r + 0.686f * g + 0.168f * b, 255f);
            // Only bytes 0 to 2 are written, so any further byte of the pixel is left unchanged.
            pixel[0] = (byte)Math.Min(0.272f * r + 0.534f * g + 0.131f * b, 255f);
        }
    }
}
