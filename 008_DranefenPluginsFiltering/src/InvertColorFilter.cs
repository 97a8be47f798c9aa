/*
 * Produces a color negative: each of the three color bytes is replaced by 255 minus its value,
 * through the ProcessPixel hook of the ColorFilter base, which is built with an
 * InvertConfiguration. The rest is metadata for the host.
 */
using System;
using Dranefen.PluginsInterface;
using System.Runtime.InteropServices;

namespace Dranefen.Plugins.Filtering
{
    [Guid("77aa2b3f-93da-4324-94b3-0782b90a7e2f")]
    [Key("Invert")]
    public sealed class InvertColorFilter : ColorFilter
    {
        readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        public InvertColorFilter() : base(new InvertConfiguration()) { }
        static readonly Version version = new Version(1, 0, 0, 0);

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Base; }
        }

        public override string Type
        {
            get { return Builtins.GeneralTypeName; }
        }

        public override string Category
        {
            get { return "Color Balance"; }
        }

        public override string Title
        {
            get { return "Invert"; }
        }

        public override string Description
        {
            get { return "Inverts colors"; }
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
        /// No clamping is needed, since 255 minus a byte stays in 0–255. For example, 200 becomes
        /// 55, and applying the filter twice restores the original. The values argument is ignored
        /// and only bytes 0 to 2 change.
        /// </summary>
        protected override unsafe void ProcessPixel(byte* pixel, params float[] values)
        {
            pixel[2] = (byte)(255 - pixel[2]);
            pixel[1] = (byte)(255 - pixel[1]);
            pixel[0] = (byte)(255 - pixel[0]);
        }
    }
}
