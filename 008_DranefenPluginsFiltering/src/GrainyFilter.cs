/*
 * Adds random noise to the red, green and blue bytes of every pixel in the requested parts of the
 * target surface, clamping each result to 0–255. Process takes its strength and mode from
 * GrainyParameters. It walks each bounds rectangle column by column over the row span the host
 * assigns to that part, and counts each pixel in CompletedPixels. The source surface is not read;
 * pixels are changed in place in the target. GrainySettings produces the parameters the host
 * passes in, and the preview uses a fixed range of 64.
 */
using System;
using Dranefen.PluginsInterface;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    [Guid("06d6ee9b-a702-4a7d-a345-4296ea692c83")]
    [Key("Grainy")]
    public sealed class GrainyFilter : CommonFilteringPlugin
    {
        readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        public GrainyFilter() : base(new GrainyConfiguration()) { }
        static readonly Version version = new Version(1, 0, 0, 0);

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Base; }
        }

        public override PluginParameters PreviewParameters
        {
            get { return new GrainyParameters(64, false); }
        }

        public override string Type
        {
            get { return Builtins.GeneralTypeName; }
        }

        public override string Category
        {
            get { return "Special"; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new GrainySettings();
        }

        public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
        {
            GrainyParameters gp = (GrainyParameters)parameters;
            Random r = new Random(Environment.TickCount);
            byte* p;
            bool noisy = gp.Noisy;
            int range = gp.Range;
            // Offsets come from r.Next(-rangeD2, rangeD2), whose upper bound is exclusive. A range
            // of 64 gives offsets from -32 to 31. A range of 0 or 1 gives rangeD2 0, so every
            // offset is 0 and the image is unchanged.
            int rangeD2 = range / 2; // for speed
            int x, y;
            // Index into PartTop and PartBottom, advanced once per bounds rectangle so both arrays
            // line up with processArgs.Bounds.
            int c = 0;
            foreach (System.Drawing.Rectangle bounds in processArgs.Bounds)
            {
                int bottom = partData.PartBottom[c];
                for (x = bounds.Left; x < bounds.Right; x++)
                {
                    for (y = partData.PartTop[c]; y < bottom; y++)
                    {
                        p = target.GetPixelPointerAsByte(x, y);
                        // Noisy draws a separate offset per channel, producing colored speckles;
                        // otherwise one offset moves all three channels together. For example,
                        // offset -10 on (100, 5, 250) gives (90, 0, 240), with the 5 clamped at 0.
                        if (noisy)
                        {
                            p[2] = (byte)Math.Min(Math.Max(p[2] + r.Next(-rangeD2, rangeD2), 0), 255);
                            p[1] = (byte)Math.Min(Math.Max(p[1] + r.Next(-rangeD2, rangeD2), 0), 255);
                            p[0] = (byte)Math.Min(Math.Max(p[0] + r.Next(-rangeD2, rangeD2), 0), 255);
                        }
                        else
                        {
                            int c3 = r.Next(-rangeD2, rangeD2);
                            p[2] = (byte)Math.Min(Math.Max(p[2] + c3, 0), 255);
                            p[1] = (byte)Math.Min(Math.Max(p[1] + c3, 0), 255);
                            p[0] = (byte)Math.Min(Math.Max(p[0] + c3, 0), 255);
                        }
                        partData.CompletedPixels++;
                    }
                }
                c++;
            }
        }

        public override string Author
        {
            get { return Builtins.Copyright; }
        }

        public override string Title
        {
            get { return "Grainy"; }
        }

        public override string Description
        {
            get { return "Randomizes pixel color values"; }
        }

        public override Version Version
        {
            get { return version; }
        }

        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        public override string WebSite
        {
            get { return Builtins.WebSite; }
        }
    }

    public sealed class GrainyParameters : PluginParameters
    {
        int range;
        bool noisy;
        /// <summary>
        /// The range argument is a byte, so Range always lies between 0 and 255.
        /// </summary>
        public GrainyParameters(byte range, bool noisy)
        {
            this.range = range;
            this.noisy = noisy;
        }

        public int Range
        {
            get { return range; }
        }

        public bool Noisy
        {
            get { return noisy; }
        }
    }
}
