/*
 * Scatter plugin that ties ScatterConfiguration, ScatterSettings and ScatterParameters into the
 * filtering framework, and does the pixel work in Process. The settings dialog supplies the range,
 * and the preview uses a fixed range of 5. Process runs once per part and shuffles pixels of the
 * target surface in place, limited to that part's rows within each bound. A per-part random
 * generator and the per-pixel progress count are the only state Process keeps.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering
{
    /// <summary>
    /// Scatter filter
    /// </summary>
    [Dranefen.PluginsInterface.KeyAttribute("Scatter")]
    [Guid("8a373f68-1ff6-4223-8a8d-17915cd7c2af")]
    public sealed class ScatterFilter : CommonFilteringPlugin
    {
        #region PluginBase Members
        
        readonly System.DateTime releaseDate = new System.DateTime(2007, 10, 14);
        static readonly Version version = new Version(1, 0, 0, 0);
        
        #endregion

        #region ImageFilterPluginBase Members
        
        ///<summary />
        public ScatterFilter()
            : base(new ScatterConfiguration())
        {
        }

        ///<summary/>
        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.PixelarsData; }
        }

        ///<summary/>
        public override PluginParameters PreviewParameters
        {
            // A range of 5 gives the preview offsets of -2 to 2 pixels in each direction.
            get { return new ScatterParameters(5); }
        }

        ///<summary/>
        public override string Type
        {
            get { return AutodetectPluginCategory.Image; }
        }

        /// <summary/>
        public override string Category
        {
            get { return FilterCategories.Artistic; }
        }

        ///<summary/>
        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new ScatterSettings();
        }

        ///<summary>
        /// Swaps every pixel with a random neighbour up to half the range away in each direction.
        /// The neighbour is kept within this part's rows and the bound's columns, so threads never
        /// touch each other's pixels and the image keeps the same set of colours.
        ///</summary>
        public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData)
        {
            ScatterParameters sp = (ScatterParameters)parameters;
            // Adding the part ID to the tick count gives parts started in the same tick different
            // seeds, so they don't produce identical offset sequences.
            Random random = new Random(Environment.TickCount + partData.ID);
            // Random.Next's upper bound is exclusive, hence the +1 below. A range of 20 gives
            // offsets from -10 to 10, while a range of 1 gives only 0 and leaves every pixel in
            // place.
            int rangeD2 = sp.Range / 2;
            System.Drawing.Rectangle[] bounds = processArgs.Bounds;

            for (int i = 0; i < bounds.Length; i++)
            {
                System.Drawing.Rectangle bound = bounds[i];
                // Each bound has its own row slice for this part, indexed in step with Bounds.
                int top = partData.PartTop[i];
                int bottom = partData.PartBottom[i];
                for (int x = bound.Left; x < bound.Right; x++)
                {
                    for (int y = top; y < bottom; y++)
                    {
                        // Clamping rather than wrapping piles edge offsets onto the border: at x =
                        // bound.Left, every negative offset lands on the left column itself.
                        int nx = Math.Min(Math.Max(x + random.Next(-rangeD2, rangeD2 + 1), bound.Left), bound.Right - 1);
                        int ny = Math.Min(Math.Max(y + random.Next(-rangeD2, rangeD2 + 1), top), bottom - 1);

                        // Pixels are read and swapped as whole ints, so all channels move
                        // together; the source surface is not read at all.
                        int* p = target.GetPixelPointerAsInt(x, y);
                        int* n = target.GetPixelPointerAsInt(nx, ny);
                        int swap = *p;
                        *p = *n;
                        *n = swap;

                        // Counts one per visited pixel, so progress for a part ends at its bound
                        // widths times their row counts.
                        partData.CompletedPixels++;
                    }
                }
            }
        }

        #endregion

        #region PluginBase Members

        ///<summary/>
        public override string Author
        {
            get { return "Sam Sample"; }
        }

        ///<summary/>
        public override string Title
        {
            get { return "Scatter"; }
        }

        ///<summary/>
        public override string Description
        {
            get { return "Generates random scattering efect"; }
        }

        ///<summary/>
        public override Version Version
        {
            get { return version; }
        }

        ///<summary/>
        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        ///<summary/>
        public override string WebSite
        {
            get { return "http://project.example"; }
        }
        #endregion
    }
}
