/*
 * Rotates an image about a chosen or central point by mapping every target pixel back into the
 * source. Process reads RotateParameters and picks the pivot. It then walks each part's columns
 * and rows, rotating each target coordinate into source space. It either copies the nearest source
 * pixel, blends four neighbours, or writes the fill colour when the point lands outside the image.
 * Progress is reported through partData as columns finish, and the remaining members return fixed
 * plugin metadata.
 */
namespace Dranefen.Plugins.Filtering
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using General;
    using PluginsInterface;
    using PluginsInterface.Filtering;

    [Key("Rotate")]
    [Guid("44d77007-5429-431c-bef8-7175f33e9204")]
    public sealed class RotateFilter : CommonFilteringPlugin
    {
        private static readonly Version version = new Version(1, 0, 0, 0);
        private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        public RotateFilter()
            : base(new aj())
        {
        }

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Source; }
        }

        /// <summary>
        /// Previews a 45-degree turn about the image centre with black fill and no smoothing.
        /// </summary>
        public override PluginParameters PreviewParameters
        {
            get
            {
                return new RotateParameters(45, Color.Black, Point.Empty, false);
            }
        }

        public override string Type
        {
            get { return ap.cv(173319202); }
        }

        public override string Category
        {
            get { return ap.cv(173320755); }
        }

        /// <summary>
        /// Process reads source at rotated positions other than the pixel it writes, so it relies
        /// on source staying unchanged while target is filled.
        /// </summary>
        public override bool RequiresSourceCopy
        {
            get { return true; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new RotateSettings();
        }

        public override unsafe void Process(Surface source, Surface target,
            PluginParameters parameters, ProcessArguments processArgs,
            IProcessedPartDetails partData)
        {
            RotateParameters parms = (RotateParameters)parameters;
            Rectangle[] rectangles = processArgs.Bounds;
            Color col = parms.FillColor;
            // For example, 90 degrees becomes about 1.5708 radians, and the same angle is applied
            // to every pixel.
            float rad = MathExtra.DegreesToRadians(parms.Degrees);
            bool smooth = parms.Smooth;

            int prevX, prevY, nextX, nextY;
            byte* nextp = (byte*)0, ntrightp = (byte*)0, ntleftp = (byte*)0, prevp = (byte*)0, leftp = (byte*)0;
            int wid = source.Width,
                hei = source.Height;

            float rcx, rcy;
            // Point.Empty means no centre was given, so a requested centre of exactly (0,0) also
            // falls back to the image middle. For a 100 by 80 image starting at the origin, the
            // pivot is (50, 40).
            if (parms.Center == Point.Empty)
            {
                rcx = source.Bounds.Left + source.Bounds.Width / 2f;
                rcy = source.Bounds.Top + source.Bounds.Height / 2f;
            }
            else
            {
                rcx = parms.Center.X;
                rcy = parms.Center.Y;
            }


            for (int n = 0; n < rectangles.Length; n++)
            {
                Rectangle rect = rectangles[n];
                int sx = rect.Left;
                // Columns come from the bounds rectangle, while the row span comes from partData
                // for the same index n, so both arrays must have at least as many entries as
                // rectangles.
                int sy = partData.PartTop[n];
                int ex = rect.Right;
                int ey = partData.PartBottom[n];

                for (int dx = sx; dx < ex; dx++)
                {
                    
                    for (int dy = sy; dy < ey; dy++)
                    {
                        int* pixel = target.GetPixelPointerAsInt(dx, dy);
                        // Rotating the target coordinate about the pivot gives the source position
                        // that lands there. With a 90-degree angle and pivot (50,40), target
                        // (60,40) reads from source (50,50).
                        double realX = Math.Cos(rad) * (dx - rcx) - Math.Sin(rad) * (dy - rcy)
                            + rcx;
                        double realY = Math.Sin(rad) * (dx - rcx) + Math.Cos(rad) * (dy - rcy)
                            + rcy;

                        // The cast truncates toward zero. Smooth mode rounds down instead and
                        // uses the fractional remainder as the interpolation weight.
                        prevX = (int)realX;
                        prevY = (int)realY;

                        if (smooth)
                        {
                            prevX = (int)Math.Floor(realX);
                            prevY = (int)Math.Floor(realY);
                            double deltaX = realX - prevX;
                            double deltaY = realY - prevY;
                            double ideltaX = 1 - deltaX;
                            double ideltaY = 1 - deltaY;

                            nextX = prevX;
                            nextY = prevY;
                            // Only the top-left sample is bounds-checked. up and dn clamp the
                            // right and lower neighbours to the last column and row, so at the
                            // edge the blend repeats edge pixels instead of reading outside.
                            if ((nextX >= 0) && (nextY >= 0) && (nextX < wid) && (nextY < hei))
                            {
                                int up =
                                    (nextX < wid - 1) ?
                                    nextX + 1 : nextX;
                                int dn =
                                    (nextY < hei - 1) ?
                                    nextY + 1 : nextY;


                                // Each of the four bytes is a bilinear blend whose weights sum to
                                // 1. For realX 10.25 and realY 4.5, the weights are 0.375 for
                                // (10,4), 0.125 for (11,4), 0.375 for (10,5) and 0.125 for (11,5),
                                // and the cast truncates the blended value.
                                leftp =
                                    target.GetPixelPointerAsByte(dx, dy);
                                prevp =
                                    source.GetPixelPointerAsByte(nextX, nextY);
                                ntleftp =
                                    source.GetPixelPointerAsByte(up, nextY);
                                ntrightp =
                                    source.GetPixelPointerAsByte(up, dn);
                                nextp =
                                    source.GetPixelPointerAsByte(nextX, dn);

                                *(leftp + 3)
                                = (byte)((*(prevp + 3)) * ideltaX * ideltaY
                                    + (*(ntleftp + 3)) * deltaX * ideltaY
                                    + (*(nextp + 3)) * ideltaX * deltaY
                                    + (*(ntrightp + 3)) * deltaX * deltaY);

                                *(leftp + 2)
                                = (byte)((*(prevp + 2)) * ideltaX * ideltaY
                                    + (*(ntleftp + 2)) * deltaX * ideltaY
                                    + (*(nextp + 2)) * ideltaX * deltaY
                                    + (*(ntrightp + 2)) * deltaX * deltaY);

                                *(leftp + 1)
                                = (byte)((*(prevp + 1)) * ideltaX * ideltaY
                                    + (*(ntleftp + 1)) * deltaX * ideltaY
                                    + (*(nextp + 1)) * ideltaX * deltaY
                                    + (*(ntrightp + 1)) * deltaX * deltaY);

                                *leftp
                                = (byte)((*(prevp)) * ideltaX * ideltaY
                                    + (*(ntleftp)) * deltaX * ideltaY
                                    + (*(nextp)) * ideltaX * deltaY
                                    + (*(ntrightp)) * deltaX * deltaY);
                            }
                            else
                            {
                                *pixel = col.ToArgb();
                                // continue only moves to the next row of this column, and the
                                // column still counts toward progress.
                                continue;
                            }
                        }

                        else
                        {
                            // Bounds.Contains tests the truncated position, so source points just
                            // left of or above the image, such as -0.5, truncate to 0 and copy the
                            // edge pixel rather than the fill colour.
                            if (source.Bounds.Contains(prevX, prevY))
                            {
                                *pixel = *source.GetPixelPointerAsInt(prevX, prevY);
                            }
                            else
                            {
                                *pixel = col.ToArgb();
                                continue;
                            }
                        }
                    }

                    // Incremented once per finished column, after all its rows.
                    partData.CompletedPixels ++;
                }
            }
        }

        public override string Author
        {
            get { return ap.cv(173319628); }
        }

        public override string Title
        {
            get { return ap.cv(173325703); }
        }

        public override string Description
        {
            get { return ap.cv(173325704); }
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
            get { return ap.cv(173319699); }
        }
    }
}
