/*
 * Darkens target pixels by the brightness of a mask image and can blend them toward a background
 * color. The three overrides must run in order: PreProcess wraps the mask bitmap in a Surface and
 * stores it on the MaskParameters object, Process reads that surface for every pixel of each part,
 * and PostProcess releases it. The same parameters instance therefore has to reach all three
 * calls. The mask is stretched to the target size by nearest-pixel lookup, and the preview uses a
 * joined mask image with a white background.
 */
using System;
using Dranefen.PluginsInterface;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.Imaging;
using System.Drawing;

namespace Dranefen.Plugins.Filtering
{
    [Guid("5690da18-efbe-4155-8644-1940de9a198f")]
    [Key("Mask")]
    public sealed class MaskFilter : CommonFilteringPlugin
    {
        readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        public MaskFilter() : base(new MaskConfiguration()) { }
        static readonly Version version = new Version(1, 0, 0, 0);

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Mask; }
        }

        public override PluginParameters PreviewParameters
        {
            get { return new MaskParameters(MaskImages.Join(), Color.White); }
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
            return new MaskSettings();
        }

        public override void PreProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
        {
            MaskParameters mp = (MaskParameters)parameters;
            Bitmap mask = mp.Mask;
            // The surface spans the whole bitmap, so Process can address any mask pixel that the
            // scaled coordinates produce.
            mp.SetWorkingSurface(new Surface(mask,
                new System.Drawing.Rectangle(0, 0, mask.Width, mask.Height)));
        }

        public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
        {
            MaskParameters mp = (MaskParameters)parameters;
            int x, y;
            Rectangle[] bounds = processArgs.Bounds;
            Surface mask = mp.WorkingSurface;
            // resizing factor
            float hFactor = (float)mask.Width / target.Width;
            // Both factors map target coordinates onto the mask. A 100-pixel-wide mask on a
            // 400-pixel-wide target gives 0.25, so x = 399 reads mask column 99 after truncation;
            // factors above 1 skip mask pixels.
            float vFactor = (float)mask.Height / target.Height;
            float oneDiv255 = 1.0f / 255.0f;
            float intensFactor = 0;
            float oneMinusResult = 0;
            byte* p; // current pixel from target surface
            Color backColor = mp.BackColor;
            for (int c = 0; c < bounds.Length; c++)
            {
                Rectangle b = bounds[c];
                int bottom = partData.PartBottom[c];
                for (x = b.Left; x < b.Right; x++)
                {
                    for (y = partData.PartTop[c]; y < bottom; y++)
                    {
                        // get mask pixel of assigned coordinates
                        p = mask.GetPixelPointerAsByte(
                            (int)(hFactor * x), (int)(vFactor * y));
                        // Intensity is scaled by 1/255 into a 0–1 weight for intensities 0–255.
                        // Before any background blend, a white mask pixel gives weight 1 and turns
                        // the target pixel black, while a black one gives 0 and leaves it as it
                        // was.
                        intensFactor = oneDiv255 * ImagingHelpers.GetPixelIntensity(p[2], p[1], p[0]);
                        // get target surface pixel
                        p = target.GetPixelPointerAsByte(x, y);
                        p[2] = (byte)(p[2] * (1 - intensFactor));
                        p[1] = (byte)(p[1] * (1 - intensFactor));
                        p[0] = (byte)(p[0] * (1 - intensFactor));
                        // With a background color set, the already darkened value is blended
                        // toward it by the same weight. For white, weight 0.5 on 200 gives 100,
                        // then 0.5 × 100 + 0.5 × 255 = 177.5, stored as 177.
                        if (backColor != Color.Empty)
                        {
                            oneMinusResult = 1 - intensFactor;
                            p[2] = (byte)Math.Min(Math.Max(oneMinusResult * p[2] + backColor.R * intensFactor, 0), 255);
                            p[1] = (byte)Math.Min(Math.Max(oneMinusResult * p[1] + backColor.G * intensFactor, 0), 255);
                            p[0] = (byte)Math.Min(Math.Max(oneMinusResult * p[0] + backColor.B * intensFactor, 0), 255);
                        }
                    }
                }
            }
        }

        public override void PostProcess(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs)
        {
            MaskParameters mp = (MaskParameters)parameters;
            // Releases the surface built in PreProcess; the parameters object still holds the
            // reference afterwards.
            mp.WorkingSurface.ReleaseSurface();
        }

        public override string Author
        {
            get { return Builtins.Copyright; }
        }

        public override string Title
        {
            get { return "Mask"; }
        }

        public override string Description
        {
            get { return "Adjusts colors contrast according to mask image"; }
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

    /// <summary>
    /// Carries the mask bitmap and background color chosen in the settings, plus the working
    /// surface that MaskFilter sets in PreProcess and reads in Process. WorkingSurface is null
    /// until SetWorkingSurface is called.
    /// </summary>
    public sealed class MaskParameters : PluginParameters
    {
        Color backColor;
        Bitmap mask;
        Surface workingSurface;

        public MaskParameters(Bitmap mask, Color backColor)
        {
            this.mask = mask;
            this.backColor = backColor;
        }

        public Bitmap Mask
        {
            get { return mask; }
        }

        public Color BackColor
        {
            get { return backColor; }
        }

        internal Surface WorkingSurface
        {
            get { return workingSurface; }
        }

        internal void SetWorkingSurface(Surface surface)
        {
            workingSurface = surface;
        }
    }
}
