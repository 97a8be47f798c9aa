/*
 * Registers a relief artwork plugin with fixed metadata whose effect is a single layer block. The
 * block embosses the source surface and is closed with the SubstractIntensity blender, weighted by
 * the DepthFactor parameter. Parameters come from the ReliefSettings editor it creates, or from a
 * fixed ReliefParameters value for previews.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.Imaging;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;

namespace Dranefen.Plugins.Artwork
{
    [Guid("37360ede-5192-4869-b147-158e8b3cc62b"), Key("Relief")]
    public class ReliefArtwork : CommonArtworkPlugin
    {
        private static readonly Version v = new Version(1, 0, 0, 0);

        private readonly DateTime releaseTime = new DateTime(2008, 5, 8);
        private readonly string webSite = "http://plugins.example/";

        /// <summary>
        /// The configuration name matches the string Title returns.
        /// </summary>
        public ReliefArtwork() : base((StateEnabledPluginConfiguration)new ArtworkConfiguration("Artwork_Title_Relief"))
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
                return "Artwork_Title_Relief";
            }
        }

        public override string Description
        {
            get
            {
                return "Artwork_ReliefDescription";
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
                return "Artwork_3DCategory";
            }
        }

        public override string Type
        {
            get
            {
                return "FilteringPluginTypeBuiltin";
            }
        }

        public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
        {
            // artworkParameters must be a ReliefParameters instance, because Thickness and
            // DepthFactor are read without a null test.
            ReliefParameters param = artworkParameters as ReliefParameters;

            // The block starts from InputSurface.SourceSurface, unlike the pencil-sketch blocks,
            // which start from CurrentSurface.
            stepsContainer.BeginLayerBlock(InputSurface.SourceSurface);
            // Thickness is cast to int for EmbossParameters; the other two emboss arguments are
            // fixed at 225 and 0.
            stepsContainer.AddStep(new KeyBasedArtworkStep("Emboss", new EmbossParameters((int)param.Thickness, 225, 0f), "PluginName_Emboss"));
            stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.SubstractIntensity, param.DepthFactor));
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
            return new ReliefSettings();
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
            // Previews always use the fixed ReliefParameters(1, 2).
            get { return new ReliefParameters(1, 2); }
        }
    }
}
