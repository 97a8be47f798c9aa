/*
 * Scales the image about a center point by inverse mapping. Each target pixel in the processed
 * parts copies the source pixel it maps back to, and pixels that map outside the source get the
 * fill color. The plugin also supplies preview parameters, descriptive metadata and a ZoomSettings
 * editor, and Process reads its settings from a ZoomParameters.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    [Key("Zoom"),Guid("c937f1f5-5ec0-4db5-aba6-4da9ad3f7ecb")]
    public sealed class ZoomFilter : CommonFilteringPlugin
    {
        private static readonly Version version = new Version(1, 0, 0, 0);
        private readonly DateTime releaseDate = new DateTime(2007, 10, 14);

        #region Constructor
        public ZoomFilter()
            : base(new ZoomConfiguration())
        {
        }
        #endregion

        #region Implementation of FilteringPlugin
        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Horizontal; }
        }

        public override PluginParameters PreviewParameters
        {
            // The preview zooms 1.5 times about the image center (Point.Empty) with a black fill.
            get { return new ZoomParameters(1.5f, Color.Black, Point.Empty); }
        }

        public override string Type
        {
            get { return "Builtin"; }
        }

        public override string Category
        {
            get { return "Transform"; }
        }

        public override bool RequiresSourceCopy
        {
            // Target pixels read source pixels at other positions, so the source must stay
            // unchanged while the target is written.
            get { return true; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new ZoomSettings();
        }

        public unsafe override void Process(Surface source, Surface target, PluginParameters parameters,
            ProcessArguments processArgs, IProcessedPartDetails partData)
        {
            ZoomParameters zoomParameters = (ZoomParameters)parameters;
            Rectangle[] pArea = processArgs.Bounds;
            Color fillColor = zoomParameters.FillColor;

            float centerX, centerY;
            // Point.Empty selects the center of the source bounds, so an explicit center of (0,0)
            // is also treated as the image center; e.g. bounds of 400×300 at the origin give (200,
            // 150).
            if (zoomParameters.Center == Point.Empty)
            {
                centerX = source.Bounds.Left + source.Bounds.Width / 2f;
                centerY = source.Bounds.Top + source.Bounds.Height / 2f;
            }
            else
            {
                centerX = zoomParameters.Center.X;
                centerY = zoomParameters.Center.Y;
            }
            
            for (int n = 0; n < pArea.Length; ++n)
            {
                Rectangle bounds = pArea[n];
                for (int x = bounds.Left; x < bounds.Right; ++x)
                {
                    // Rows come from the part details for this rectangle, not from the rectangle's
                    // own top and bottom; columns come from the rectangle.
                    var partTop = partData.PartTop[n];
                    var partBottom = partData.PartBottom[n];
                    for (int y = partTop; y < partBottom; ++y)
                    {
                        int* p = target.GetPixelPointerAsInt(x, y);
                        // Maps back to the source; e.g. zoom 2 and center 100, target x = 140
                        // gives 100 + 40/2 = 120. The int cast truncates toward zero.
                        float xcoord = x - centerX;
                        float ycoord = y - centerY;
                        xcoord /= zoomParameters.ZoomFactor;
                        ycoord /= zoomParameters.ZoomFactor;
                        int targetX = (int)(xcoord + centerX);
                        int targetY = (int)(ycoord + centerY);
                        if (source.Bounds.Contains(targetX, targetY))
                            *p = *source.GetPixelPointerAsInt(targetX, targetY);
                        else
                            *p = (fillColor.ToArgb());
                        // Counted once per target pixel, whichever branch wrote it.
                        partData.CompletedPixels += 1;
                    }
                }
            }
        }

        public override string Author
        {
            get { return "lormerio"; }
        }

        public override string Title
        {
            get { return "Zoom"; }
        }

        public override string Description
        {
            get { return "MyZoomPluginDesc"; }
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
            get { return "http://www.lormerio.com"; }
        } 
        #endregion
    }
}
