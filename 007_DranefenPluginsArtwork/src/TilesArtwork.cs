/*
 * Tiles artwork plugin: it reports fixed descriptive metadata and builds a pipeline that first
 * pixelates the image into single-color cells. It then embosses the original image and blends that
 * layer back by intensity subtraction. GenerateArtworkSteps derives the emboss depth from the
 * scaled cell size and the depth factor in TilesParameters, a pair of bytes that PreviewParameters
 * also supplies.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.Imaging;
using System.Runtime.InteropServices;

namespace Dranefen.Plugins.Artwork
{
    [Key("Tiles")]
    [Guid("4e118cf1-13ad-4a3b-9e75-ef8bdec07462")]
    public class TilesArtwork : CommonArtworkPlugin
    {
        private readonly DateTime releaseDate = new DateTime(2008, 5, 8);
        private readonly string webSite = "http://www.artworks.example/Information/News/NewPixelArtworks/";

        public TilesArtwork() : base(new ArtworkConfiguration("Tiles"))
        {
        }

        public override string Author
        {
            get { return "Sample Author"; }
        }

        public override string Title
        {
            get { return "Tiles"; }
        }

        public override string Description
        {
            get { return "Displays the source image using odd per color tiles." ; }
        }

        private static readonly Version version = new Version(1, 0, 0, 0);
        public override Version Version
        {
            get { return version; }
        }

        public override DateTime ReleaseDate
        {
            get { return this.releaseDate; }
        }

        public override string WebSite
        {
            get { return this.webSite; }
        }

        public override string Category
        {
            get { return Categories.Pixel; }
        }

        public override string Type
        {
            get { return Types.Artwork; }
        }



        public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
        {
            // The as-cast yields null for any other parameter type, and the next line dereferences
            // param, so callers must pass TilesParameters.
            TilesParameters param = artworkParameters as TilesParameters;
            // The cell size is scaled by the global scaling factor, and the depth calculation
            // below works on this scaled size.
            PixelateParameters pixelateParams = new PixelateParameters(param.CellSize, Color.Black).Scale(globalParams.ScalingFactor) as PixelateParameters;

            stepsContainer.AddStep(new KeyBasedArtworkStep("Pixelate", pixelateParams, "Colored tiles", false));

            // The emboss layer takes the original image as its input surface, and EndLayerBlock
            // combines it using intensity subtraction.
            stepsContainer.BeginLayerBlock(InputSurface.OriginalImage);
            double cellSize = pixelateParams.CellSize / 2f;
            // Depth is DepthFactor percent of half the scaled cell, kept at least 1 and at most
            // half the cell, then truncated to a byte. With preview values 8 and 10 and no
            // scaling, half the cell is 4 and 10% of it is 0.4, which is raised to 1. With a cell
            // of 25 and a factor of 50, 12.5 × 0.5 = 6.25 gives 6. When half the cell is below 1,
            // Min wins and the cast yields 0.
            byte depth = (byte)Math.Min(Math.Max((param.DepthFactor/100f) * cellSize, 1), cellSize);
            stepsContainer.AddStep(new KeyBasedArtworkStep("Emboss", new EmbossParameters(depth, 225, 0), "Plastic separation", false));
            stepsContainer.EndLayerBlock(new BlendingParameters(new BlendingHandler(Blenders.SubstractIntensity)));
        }

        public override PluginParameters DefaultParameters
        {
            get { return null; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            // Each call returns a new TilesSettings panel.
            return new TilesSettings();
        }

        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.Image; }
        }

        public override PluginParameters PreviewParameters
        {
            // The preview uses a cell size of 8 and a depth factor of 10.
            get { return new TilesParameters(8, 10); }
        }
    }

    public class TilesParameters : PluginParameters
    {
        private byte cellSize;
        private byte depthFactor;

        public TilesParameters(byte tileSize, byte depthFactor)
        {
            // The tileSize argument is what the CellSize property returns.
            this.cellSize = tileSize;
            this.depthFactor = depthFactor;
        }

        public byte CellSize
        {
            get { return cellSize; }
        }

        public byte DepthFactor
        {
            get { return depthFactor; }
        }
    }
}
