/*
 * Registers a pencil-sketch artwork plugin that describes itself through fixed metadata and builds
 * its effect as an ordered list of steps in a container. GenerateArtworkSteps runs four
 * directional Sobel convolutions, combines their results with the Maximum blender, then inverts,
 * converts to grayscale and optionally raises contrast. The contrast amount comes from the
 * PencilSketchParameters produced by the settings editor this plugin creates, or from a fixed
 * detail level of 4 for previews.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.General.Controls;
using Dranefen.Imaging;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;

namespace Dranefen.Plugins.Artwork
{
    [Guid("cc66fa4a-2730-4d7f-8bc7-08817212654e"), Key("PencilSketch")]
    public class PencilSketchArtwork : CommonArtworkPlugin
    {
        private static readonly Version v = new Version(1, 0, 0, 0);
        private readonly DateTime releaseTime = new DateTime(2008, 5, 8);
        private readonly string webSite = "http://plugins.example/";

        /// <summary>
        /// The configuration name given here matches the string returned by Title.
        /// </summary>
        public PencilSketchArtwork():base((StateEnabledPluginConfiguration)new ArtworkConfiguration("Artwork_PencilSketch"))
        {
        }

        public override string Author
        {
            get
            {
                return "Sam Example";
            }
        }

        public override string Title
        {
            get
            {
                return "Artwork_PencilSketch";
            }
        }

        public override string Description
        {
            get
            {
                return "Artwork_PencilSketchDescription";
            }
        }

        public override Version Version
        {
            get { return v; }
        }

        public override DateTime ReleaseDate
        {
            get { return this.releaseTime; }
        }

        public override string WebSite
        {
            get { return this.webSite; }
        }

        public override string Category
        {
            get
            {
                return "Artwork_SketchCategory";
            }
        }

        public override string Type
        {
            get
            {
                return "FilteringPluginTypeBuiltin";
            }
        }

        /// <summary>
        /// artworkParameters must be a PencilSketchParameters instance, because the detail-level
        /// check reads it without a null test.
        /// </summary>
        public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
        {
            PencilSketchParameters param = artworkParameters as PencilSketchParameters;

            // The left-to-right pass runs directly on the current surface. Each later direction
            // starts its own layer block from the current surface, and ending the block merges
            // that layer back with the Maximum blender.
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardLeftRight, "Artwork_Sobel_Step1", false));

            // Top to bottom
            stepsContainer.BeginLayerBlock(InputSurface.CurrentSurface);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardTopBottom, "Artwork_Sobel_Step2", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Maximum));

            stepsContainer.BeginLayerBlock(InputSurface.CurrentSurface);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardRightLeft, "Artwork_Sobel_Step3", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Maximum));

            // Bottom to top
            stepsContainer.BeginLayerBlock(InputSurface.CurrentSurface);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardBottomTop, "Artwork_Sobel_Step4", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Maximum));

            // Inversion and grayscale come after all four edge passes are merged, so they act on
            // the combined edge image.
            stepsContainer.AddStep(new KeyBasedArtworkStep("Invert", null, "PluginName_Invert", false));
            stepsContainer.AddStep(new KeyBasedArtworkStep("Grayscale", null, "Common_Grayscale", false));

            // A detail level of 0 (slider position 3) adds no contrast step; 2 and 4 pass that
            // value to ContrastParameters.
            if (param.DetailLevel > 0)
                stepsContainer.AddStep(new KeyBasedArtworkStep("Contrast", new ContrastParameters(param.DetailLevel), "PluginName_Contrast", false));
        }

        /// <summary>
        /// No default parameters are supplied; values come from the settings editor or from
        /// PreviewParameters.
        /// </summary>
        public override PluginParameters DefaultParameters
        {
            get
            {
                return null;
            }
        }      

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new PencilSketchSettings();
        }

        public override PreviewImageTypes PreviewImageType
        {
            get
            {
                return PreviewImageTypes.BitmapPreview;
            }
        }

        public override PluginParameters PreviewParameters
        {
            // Previews use detail level 4, the same value the Strong slider position produces.
            get { return new PencilSketchParameters(4); }
        }
    }
}
