/*
 * Warps an image by turning each pixel about a center through an angle that grows with its
 * distance from that center. Process walks every rectangle it is given and maps each target pixel
 * backwards into the source: the offset from the center goes into polar form, its angle is shifted
 * by distance times strength, and the result picks the source pixel to copy, or the fill color
 * when it lands outside the source. SwirlParameters carries the strength, direction, fill color
 * and center from the dialog or the preview.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    [Key("Swirl"), Guid("a554991a-dba6-4b4d-90e8-ed7efc7389b0")]
    public sealed class SwrilFilter : CommonFilteringPlugin
    {
        private static readonly Version _version = new Version(1, 0, 0, 0);
        private readonly DateTime _releaseDate = new DateTime(2007, 10, 14);

        public SwrilFilter() : base(new PluginConfig())
        {
        }

        public override PreviewImageTypes PreviewImageType => PreviewImageTypes.FaceLterre;

        /// <summary>
        /// The preview uses strength 0.05, normal direction, a black fill and an empty center,
        /// which Process reads as the middle of the image.
        /// </summary>
        public override PluginParameters PreviewParameters =>
            new SwirlParameters(0.05f, false, Color.Black, Point.Empty);

        public override string Type => PlugInCategories.Filter;

        public override string Category => BuiltInCategories.Warp;

        /// <summary>
        /// Process reads source pixels away from the one it writes, so the source must stay
        /// unchanged while the target is filled.
        /// </summary>
        public override bool RequiresSourceCopy => true;

        public override PluginSettingsEditor CreateSettingsDialog() => new SwirlSettings();

        public override unsafe void Process(Surface source, Surface target, PluginParameters parameters,
            ProcessArguments processArgs, IProcessedPartDetails partData)
        {
            // The explicit cast throws InvalidCastException for any parameters type other than
            // SwirlParameters.
            SwirlParameters param = (SwirlParameters) parameters;

            Rectangle[] processed = processArgs.Bounds;
            Color fillColor = param.FillColor;

            float centerX;
            float centerY;

            // Point.Empty selects the middle of the source, so a center of exactly (0, 0) cannot
            // be chosen; a 200 by 100 source at the origin gives (100, 50).
            if (param.Center == Point.Empty)
            {
                centerX = source.Bounds.Left + source.Bounds.Width / 2.0f;
                centerY = source.Bounds.Top + source.Bounds.Height / 2.0f;
            }
            else
            {
                centerX = param.Center.X;
                centerY = param.Center.Y;
            }

            double x;
            double y;
            double theta = 0;
            double r = 0;

            // A value of -1 turns the added angle the other way, reversing the swirl.
            double revereseMultiplier = param.Reveresed ? -1 : 1;
            float multiplier = param.EffectFactor;

            // Rectangle i is paired with PartTop[i] and PartBottom[i], so those arrays need at
            // least as many entries as processArgs.Bounds.
            for (int i = 0; i < processed.Length; i++)
            {
                var bounds = processed[i];

                // row runs over x from the rectangle's Left to Right, while the vertical span
                // comes from partData rather than from the rectangle.
                for (int row = bounds.Left; row < bounds.Right; row++)
                    for (int col = partData.PartTop[i], endRow = partData.PartBottom[i]; col < endRow; col++)
                    {
                        int* destPixel = target.GetPixelPointerAsInt(row, col);

                        // Offset from the center, so the polar conversion below measures r and
                        // theta about that point.
                        x = row - centerX;
                        y = col - centerY;

                        MathExtra.CartesianToPolar(x, y, ref r, ref theta);
                        // The added angle is r times the strength: with strength 0.01 a pixel 100
                        // away turns by 1, and the center pixel does not move.
                        theta = theta + r * multiplier * revereseMultiplier;
                        MathExtra.PolarToCartesian(r, theta, ref x, ref y);

                        // The cast truncates toward zero and picks a single source pixel, with no
                        // interpolation.
                        int coordX = (int) (x + centerX);
                        int coordY = (int) (y + centerY);

                        // Positions rotated outside the source take the fill color, which is
                        // Color.Transparent when the dialog's Transparent box is checked.
                        if (source.Bounds.Contains(coordX, coordY))
                        {
                            *destPixel = *source.GetPixelPointerAsInt(coordX, coordY);
                        }
                        else
                        {
                            *destPixel = fillColor.ToArgb();
                        }

                        // Counts each target pixel as it is written.
                        partData.CompletedPixels += 1;
                    }
            }
            
        }

        #region IPlugin Members

        /// <summary>
        /// Gets the author name.
        /// </summary>
        public override String Author
        {
            get { return "Alex Sample (from PSP scripts)"; }
        }
        /// <summary>
        /// Gets the plugin title.
        /// </summary>
        public override String Title
        {
            get { return "Swirl"; }
        }
        /// <summary>
        /// Gets the plugin short description.
        /// </summary>
        public override String Description
        {
            get { return "Rotates pixel around specific point, the rotation angle is function of the distance to that point."; }
        }
        /// <summary>
        /// Gets the plugin version.
        /// </summary>
        public override Version Version
        {
            get { return _version; }
        }
        /// <summary>
        /// Gets the release date of the plugin.
        /// </summary>
        public override DateTime ReleaseDate
        {
            get { return _releaseDate; }
        }
        /// <summary>
        /// Gets the Web site for the plugin.
        /// </summary>
        public override string WebSite
        {
            get
            {
                return "http://www.imaging-tools.example/";
            }
        }

        #endregion
    }
}
