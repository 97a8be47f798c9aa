/*
 * Converts pixels to gray by replacing the three color bytes with one weighted brightness value,
 * through the ColorFilter per-pixel hook; the base is built with a GrayscaleConfiguration, and the
 * remaining members are metadata for the host.
 */
using System;
using Dranefen.PluginsInterface;
using System.Runtime.InteropServices;

namespace Dranefen.Plugins.Filtering
{
    [Guid("ec0c056d-dedc-42d0-bc85-07a70697e37e")]
    [Key("Grayscale")]
    public sealed class GrayscaleColorFilter : ColorFilter
    {
        readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        public GrayscaleColorFilter() : base(new GrayscaleConfiguration()) { }
        static readonly Version version = new Version(1, 0, 0, 0);

        public override string Type
        {
            get { return Builtins.GeneralTypeName; }
        }

        public override string Category
        {
            get { return "Color Balance"; }
        }

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Base; }
        }

        public override string Title
        {
            get { return "Grayscale"; }
        }

        public override string Description
        {
            get { return "Brings the image to grayscale"; }
        }

        public override Version Version
        {
            get { return version; }
        }

        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        /// <summary>
        /// Uses the 0.299/0.587/0.114 luma weights, with byte 2 as red and byte 0 as blue. The
        /// right side is evaluated before any byte is written, and the cast truncates: pure red 255
        /// gives 76.245, stored as 76 in all three bytes. The values argument is ignored.
        /// </summary>
        protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
        {
            pixel[2] = pixel[1] = pixel[0] =
                (byte)(0.299 * pixel[2] + 0.587 * pixel[1] + 0.114 * pixel[0]);
        }
    }
}
