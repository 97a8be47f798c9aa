/*
 * Assembles an edge-and-paint pipeline from four directional edge passes, an oil-paint pass and a
 * final blend with the history image. GenerateArtworkSteps gives each of four Sobel convolution
 * directions its own layer block on the original image. The first direction goes to the
 * foreground, and the next three are merged into the saved image with the Maximum blender. Next an
 * oil-paint step runs with the chosen brush size. A last block seeded from the history image, with
 * optional added contrast, is then blended in with InverseIntensityMultiply, weighted by the
 * pencil thickness. ColorDrawingParameters carries the three byte settings.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.Plugins.Filtering;
using Dranefen.Imaging;

namespace Dranefen.Plugins.Artwork
{
    [Key("ColorDrawing")]
	[Guid("10229c96-aa1e-40f3-a525-d5cf47422a13")]
    public class ColorDrawingArtwork : CommonArtworkPlugin
	{
	    public ColorDrawingArtwork()
            : base(new ArtworkConfiguration("static"))
		{
		}

        #region Properties

        public override string Author
        {
            get { return "Dranefen Team"; }
        }

        public override string Title
        {
            get { return "Colorful Drawing"; }
        }

        public override string Description
        {
            get { return "Draws the image's edges with pencil effect."; }
        }

        private readonly static Version version = new Version(1, 0, 0, 0);
        public override Version Version
        {
            get { return version; }
        }

        private readonly DateTime releaseDate = new DateTime(2008, 5, 8);
        public override DateTime ReleaseDate
        {
            get { return releaseDate; }
        }

        private readonly string webSite = "www.dranefen.example";
        public override string WebSite
        {
            get { return webSite; }
        }

        public override string Category
        {
            get { return "Artistic Draw"; }
        }

        public override string Type
        {
            get { return "Artistic Draw"; }
        }
        #endregion

        public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
        {
            // The as cast gives null for anything but ColorDrawingParameters, including the null
            // DefaultParameters, and the reads of BrushSize and DetailLevel below would then
            // throw.
            ColorDrawingParameters parameters = artworkParameters as ColorDrawingParameters;

            // All four blocks start from the original image, not from the previous block's output,
            // so each direction is computed on its own and is combined only through the blends.
            stepsContainer.BeginLayerBlock(InputSurface.OriginalImage);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardLeftRight, "static_leftRight.xml", false));
            // The first edge layer ends with no named blender and a weight of 1, and it goes only
            // to the foreground; the three blocks after it target the saved image instead.
            stepsContainer.EndLayerBlock(new BlendingParameters(null, 1), BelndingTargets.Foreground);

            stepsContainer.BeginLayerBlock(InputSurface.OriginalImage);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardTopBottom, "static_topBottom.xml", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Maximum, 1), BelndingTargets.SavedImage);

            stepsContainer.BeginLayerBlock(InputSurface.OriginalImage);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardRightLeft, "static_rightLeft.xml", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Maximum, 1), BelndingTargets.SavedImage);

            stepsContainer.BeginLayerBlock(InputSurface.OriginalImage);
            stepsContainer.AddStep(new KeyBasedArtworkStep("CustomFastConvolution", SobelConvolutionParameters.StandardBottomTop, "static_bottomTop.xml", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Maximum, 1), BelndingTargets.SavedImage);

            // This step sits outside any layer block and uses BrushSize with the same fixed second
            // value of 51 as the bold painting plugin.
            stepsContainer.AddStep(new KeyBasedArtworkStep("OilPaint", new OilPaintParameters(parameters.BrushSize, 51), "static_alternativeUpdateSteps.xml"));

            stepsContainer.BeginLayerBlock(InputSurface.HistoryImage);
            // A DetailLevel of 0 adds no contrast step, so the history block is blended with no
            // steps in it; any value from 1 to 255 goes straight to ContrastParameters.
            if (parameters.DetailLevel > 0)
            {
                stepsContainer.AddStep(new KeyBasedArtworkStep("Contrast", new ContrastParameters(parameters.DetailLevel), "original_addContrast.xml", false));
            }

            // Unlike the earlier calls, this EndLayerBlock gives no target, and PencilThickness
            // fills the second BlendingParameters argument where the earlier blocks pass 1.
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.InverseIntensityMultiply, parameters.PencilThickness));
        }


        public override PluginParameters DefaultParameters
        {
            get { return null; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new ColorDrawingSettings();
        }


        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.SavedImage; }
        }

        public override PluginParameters PreviewParameters
        {
            // The constructor order is detail, brush, pencil, so the preview uses DetailLevel 4,
            // BrushSize 3 and PencilThickness 1.
            get { return new ColorDrawingParameters(4, 3, 1); }
        }
	}
    /// <summary>
    /// Represents plugin's parameters.
    /// </summary>
    public class ColorDrawingParameters : PluginParameters
    {
        /// <summary>
        /// Creates an instance of <see cref="ColorDrawingParameters"/> class.
        /// </summary>
		public ColorDrawingParameters(byte detailLevel, byte brushSize, byte pencilThickness)
        {
            detailLevel_ = detailLevel;
            brushSize_ = brushSize;
            pencilThickness_ = pencilThickness;
        }

        /// <summary>
        /// These fields are declared in a different order from the constructor arguments, and only
        /// the constructor sets them.
        /// </summary>
        private byte detailLevel_;
        private byte pencilThickness_;
        private byte brushSize_;

        public byte DetailLevel
        {
            get { return detailLevel_; }
        }

        public byte PencilThickness
        {
            get { return pencilThickness_; }
        }

        public byte BrushSize
        {
            get { return brushSize_; }
        }
    }
}
