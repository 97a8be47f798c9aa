/*
 * Describes an artwork plugin whose whole effect is one layer block. The block takes the saved
 * image and runs a keyed "Invert" step on it with no parameters. The result is blended back in
 * Screen mode into both the foreground and the saved image. The other members return fixed
 * metadata, null default and preview parameters, and an empty settings editor, because the steps
 * read nothing from the parameters.
 */
using System;
using System.Runtime.InteropServices;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginsInterface.Filtering;
using Dranefen.Imaging;
namespace Dranefen.Plugins.Artwork
{
    [Key("ArtisticInvert")]
	[Guid("3b50d188-9cf3-4540-b80e-5c2ac8848941")]
    public class ArtisticInvertArtwork : CommonArtworkPlugin
	{
	    public ArtisticInvertArtwork() : base(new ArtworkConfiguration("Invert layer with detail"))
		{
		}
		public override string Author
		{
			get { return "Dranefen Team"; }
		}

		public override string Title
		{
			get { return "Artistic Invert"; }
		}

		public override string Description
		{
			get { return "Creates final image by combining the bright and limited contrasted version of initial image with its negative."; }
		}


        private static readonly Version version = new Version(1, 0, 0, 0);
        public override Version Version
		{
			get { return version; }
		}

        private readonly DateTime releaseDate = new DateTime(2008, 11, 09);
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
			get { return "Artistic Invert"; }
		}

		public override string Type
		{
			get { return "Artistic Invert"; }
		}


		public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
		{
            // Begin and End must pair up: steps added between them run on a layer seeded from the
            // saved image, and EndLayerBlock decides how that layer is merged back.
            stepsContainer.BeginLayerBlock(InputSurface.SavedImage);
		    //use previous image image
		    stepsContainer.AddStep(new KeyBasedArtworkStep("Invert", null, "saved_invert.xml"));
            // The inverted layer is merged in Screen mode, picked through
            // PhotoshopBlenders.FromMode, and one call writes to both the foreground and
            // saved-image targets.
            stepsContainer.EndLayerBlock(PhotoshopBlenders.FromMode(PhotoshopBlenders.BlendMode.Screen), BelndingTargets.ForegroundAndSavedImages);
		}


        public override PluginParameters DefaultParameters
        {
            // Null is enough here because GenerateArtworkSteps never reads artworkParameters;
            // PreviewParameters is null for the same reason.
            get { return null; }
        }

        public override PluginSettingsEditor CreateSettingsDialog()
        {
            return new EmptyFilterSettings();
        }


        public override PreviewImageTypes PreviewImageType
        {
            get { return PreviewImageTypes.SavedImage; }
        }

        public override PluginParameters PreviewParameters
        {
            get { return null; }
        }
	}
}
