/*
 * Implements a colour filter plugin that shifts each pixel's hue and scales its saturation and
 * brightness. The constructor hands an AdjustHSVFilteringOperation to the base ColorFilter, and
 * the overrides supply the descriptive strings, version, release date, preview setup and settings
 * editor. ProcessPixel converts one pixel's three bytes to HSV, adjusts them and writes the result
 * back into the same bytes.
 */
namespace Dranefen.Plugins.Filtering
{
    using System;
    using System.Runtime.InteropServices;
    using Dranefen.PluginsInterface;
    using Dranefen.Imaging;

    [GuidAttribute("5c631fe7-7143-4480-8469-6c5309ef2962"), KeyAttribute("AdjustHSV")]
    public sealed class AdjustHSVColorFilter : ColorFilter
    {
        private static readonly Version filterVersion = new Version(1, 0, 0, 0);
        private readonly DateTime filterDate = new DateTime(2007, 10, 14);

        #region Constructor
        public AdjustHSVColorFilter() :
            base(new AdjustHSVFilteringOperation())
        {
        }
        #endregion

        #region Overrides
        public override string Type
        {
            get
            {
                return Strings.ColorFilterType;
            }
        }

        public override string Category
        {
            get
            {
                return Strings.ColorFilterCategory;
            }
        }

        public override PreviewImageTypes PreviewImageType
        {
            get
            {
                return PreviewImageTypes.Original;
            }
        }

        public override PluginParameters PreviewParameters
        {
            get
            {
                // Preview uses a half-turn hue shift with saturation and brightness left
                // unchanged.
                return new AdjustHSVParameters(180f, 0f, 0f);
            }
        }

        /// <summary>
        /// Create settings dialog
        /// </summary>
        /// <returns>result</returns>

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new AdjustHSVSettings();
        }

        public override string Title
        {
            get
            {
                return Strings.ColorFilterTitle;
            }
        }

        public override string Description
        {
            get
            {
                return Strings.ColorFilterDescription;
            }
        }

        public override Version Version
        {
            get
            {
                return AdjustHSVColorFilter.filterVersion;
            }
        }

        public override DateTime ReleaseDate
        {
            get
            {
                return this.filterDate;
            }
        }

        /// <summary>
        /// values are the hue shift in degrees and the relative saturation and brightness
        /// changes: the hue turns round the colour circle, saturation and brightness are scaled
        /// by 1 + change and kept within 0..1.
        /// </summary>
        protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
        {
            double h = 0.0, s = 0.0, v = 0.0;
            // Bytes 2, 1 and 0 are passed in reverse order. The same order is used again when the
            // pixel is written back. values needs at least three entries, or indexing throws.
            ImagingHelpers.RGBtoHSV(pixel[2], pixel[1], pixel[0], ref h, ref s, ref v);

            // C# % keeps the sign of the dividend, so a negative shift can leave h negative. For
            // example, 10 plus -40 gives -30, which the next step turns into 330.
            h = (h + values[0]) % 360.0;
            if (h < 0.0)
            {
                h += 360.0;
            }
            // For example, s 0.6 with change 0.5 gives 0.9, and a change of -2 gives -0.6, which
            // is clamped to 0.
            s = Math.Min(Math.Max(s * (1.0 + values[1]), 0.0), 1.0);
            v = Math.Min(Math.Max(v * (1.0 + values[2]), 0.0), 1.0);

            // Writes through ref straight into the pixel buffer, so the pixel is changed in place.
            ImagingHelpers.HSVtoRGB(h, s, v, ref pixel[2], ref pixel[1], ref pixel[0]);
        }
        #endregion
    }
}
