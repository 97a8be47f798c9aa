/*
 * Applies a sine-wave distortion. Each target pixel in the processed parts is copied from a source
 * pixel displaced along sine curves of its coordinates. When that displaced point falls outside
 * the target bounds, the pixel is set to a fill colour instead. Process reads its settings from a
 * WavesParameters instance and walks each rectangle in processArgs.Bounds column by column,
 * between the top and bottom rows that partData gives for the same index. It counts every written
 * pixel in CompletedPixels. The remaining members describe the plugin to its host and supply a
 * settings editor and fixed preview parameters.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    [Guid("EBD8863E-470E-4f6a-9901-8BAA9FE4CA6A")]
    [Key("Waves")]
    public unsafe sealed class WavesFilter : CommonFilteringPlugin
    {
        public WavesFilter()
            : base(new Configuration()) { }


        private readonly DateTime releaseDate = new DateTime(2008, 4, 19);
        private static readonly Version ver = new Version(1, 0, 0, 0);

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.AfterProcess; }
        }

        public override PluginParameters PreviewParameters
        {
            // The preview uses four waves of amplitude four on each axis, with no reversal and a
            // transparent fill.
            get { return new WavesParameters(4, 4, false, 4, 4, false, Color.Transparent); }
        }

        public override string Type
        {
            get { return Resources.FilterType_Waves; }
        }

        public override string Category
        {
            get { return Resources.Category_Distortion; }
        }

        public override bool RequiresSourceCopy
        {
            // Process writes target pixels while reading displaced positions from source, so it
            // needs source as a separate copy.
            get { return true; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new WavesSettings();
        }

        public override void Process(
            Surface source,
            Surface target,
            PluginParameters parameters,
            ProcessArguments processArgs,
            IProcessedPartDetails partData)
        {
            int* sourceXY = null;

            // The cast throws InvalidCastException if the host passes any other parameter type.
            WavesParameters param = ((WavesParameters)parameters);
            Rectangle[] bounds = processArgs.Bounds;
            Color fillColor = param.FillColor;
            double targetWidth = target.Width;
            double reciprocalWidth = 1 / targetWidth;
            double targetHeight = target.Height;
            double reciprocalHeight = 1 / targetHeight;
            // Multiplying a coordinate by these and by a wave count maps the full width or height
            // onto that many whole sine periods.
            double PI2byWidth = 2 * Math.PI * reciprocalWidth;
            double PI2byHeight = 2 * Math.PI * reciprocalHeight;

            // Varies very little between invocations
            // -----------------------------------------------
            int hortzWaves = param.HortzWaves;
            int vertWaves = param.VertWaves;
            int hortzAmplitude = param.HortzAmplitude;
            int vertAmplitude = param.VertAmplitude;
            // A reversed axis flips the sign of its displacement, mirroring the wave.
            int hortzDirection = param.ReverseHortz ? -1 : 1;
            int vertDirection = param.ReverseVert ? -1 : 1;
            // -----------------------------------------------

            for (int i = 0; i < bounds.Length; ++i)
            {
                Rectangle rect = bounds[i];
                int right = rect.Right;

                for (int x = rect.Left; x < right; ++x)
                {
                    // The row range comes from the part details at the rectangle's index, not from
                    // the rectangle's own top and bottom.
                    int topY = partData.PartTop[i];
                    int bottomY = partData.PartBottom[i];

                    for (int y = topY; y < bottomY; ++y)
                    {
                        sourceXY = target.GetPixelPointerAsInt(x, y);
                        
                        // The horizontal shift follows y and the vertical shift follows x. For
                        // example, with width 400, four horizontal waves and amplitude 4, x = 25
                        // gives sin(π/2) = 1, so v = y + 4. The int casts truncate toward zero.
                        int u = (int)(x + vertDirection *
                            vertAmplitude * Math.Sin(y * PI2byHeight * vertWaves));
                        int v = (int)(y + hortzDirection *
                            hortzAmplitude * Math.Sin(x * PI2byWidth * hortzWaves));

                        // The displaced point is checked against the target's bounds, so source
                        // must cover at least that area for the read to stay in range.
                        if (target.Bounds.Contains(u, v))
                        {
                            *sourceXY = *source.GetPixelPointerAsInt(u, v);
                        }
                        else
                        {
                            *sourceXY = fillColor.ToArgb();
                        }
                        
                        // This is incremented once per pixel whether or not the point was in
                        // range, so progress matches the part size.
                        ++partData.CompletedPixels;
                    }
                }
            }
        } 

        public override string Author
        {
            get { return "Jane Doe"; }
        }

        public override string Title
        {
            get { return Resources.FilterTitle_Waves; }
        }

        public override string Description
        {
            get { return Resources.FilterDescription_Waves; }
        }

        public override Version Version
        {
            get { return ver; }
        }

        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        public override string WebSite
        {
            get { return "http://www.plugin-vendor.example"; }
        }
    }
}
