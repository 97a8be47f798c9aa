/*
 * Describes the colorful relief artwork plugin and turns its parameters into processing steps.
 * GenerateArtworkSteps opens a layer block on the original surface and adds an emboss step driven
 * by the chosen thickness. It then adds two further key-based steps without parameters and closes
 * the block with a color-dodge blend onto the copied layer. ColorfulReliefSettings supplies the
 * parameters that this plugin reads, and PreviewParameters gives a fixed thickness for previews.
 */
using System;
using System.ComponentModel;

using Dranefen.Plugins.Filtering;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using System.Runtime.InteropServices;
using Dranefen.Imaging;

namespace Dranefen.Plugins.Artwork
{
    /// <summary>
    /// The Guid and Key attributes give the plugin its fixed identifiers, separate from its display
    /// Title.
    /// </summary>
    [Guid( "10229a96-aa1e-41f3-a525-d5cf47422a13" )]
    [Key( "ColorfulRelief" )]
    public class ColorfulReliefArtwork : CommonArtworkPlugin
    {
        /// <summary>
        /// Static, so every instance reports the same Version object.
        /// </summary>
        static private readonly Version version = new Version( 1, 0, 0, 0 );

        readonly DateTime releaseDatetime = new DateTime( 2008, 5, 8 );
        readonly string webSite = "http://www.effects-vendor.example/";
        
        public ColorfulReliefArtwork( ) : base( new ArtworkConfiguration( "ColorfulRelief setup" ) ) { }

        public override string Author
        {
            get { return "Example Labs team"; }
        }

        public override string Title
        {
            get { return "Color Embossing"; }
        }

        public override string Description
        {
            get { return "Embossing with 3D look and colors"; }
        }

        public override Version Version
        {
            get { return version; }
        }

        public override DateTime ReleaseDate
        {
            get { return releaseDatetime; }
        }

        public override string WebSite
        {
            get { return webSite; }
        }

        public override string Category
        {
            get { return "Artistic"; }
        }

        public override string Type
        {
            get { return "Embossing"; }
        }

        /// <summary>
        /// The parameters must be a ColorfulReliefParameters. Any other type makes the cast yield
        /// null, and reading Thickness then throws.
        /// </summary>
        public override void GenerateArtworkSteps( ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams )
        {
            ColorfulReliefParameters parameters = artworkParameters as ColorfulReliefParameters;

            // Every step added up to EndLayerBlock belongs to this block, so the begin and end
            // calls must stay paired.
            stepsContainer.BeginLayerBlock( InputSurface.Original );

            // Only the emboss step receives parameters: the thickness from the settings and the
            // fixed value 45.
            stepsContainer.AddStep( new KeyBasedArtworkStep( "Emboss", new EmbossParameters( parameters.Thickness, 45 ), "OnDisplay" ) );
            stepsContainer.AddStep( new KeyBasedArtworkStep( "Artwork::ColorfulRelief::UnembossedCopy", null, "AlwaysInvisible" ) );
            stepsContainer.AddStep( new KeyBasedArtworkStep( "Artwork::ColorfulRelief::UnsharpMask", null, "AlwaysInvisible" ) );

            // Combines the block's result with the copied layer through a color-dodge blend.
            stepsContainer.EndLayerBlock( PhotoshopBlenders.FromMode( PhotoshopBlenders.BlendMode.ColorDodge ), BelndingTargets.CopiedLayer );
        }

        /// <summary>
        /// Returns null, so callers get no default parameter object from this plugin.
        /// </summary>
        public override PluginParameters DefaultParameters
        {
            get { return null; }
        }

        /// <summary>
        /// The editor's Parameters getter returns a ColorfulReliefParameters, which matches the
        /// cast in GenerateArtworkSteps.
        /// </summary>
        public override PluginSettingsEditor CreateSettingsDialog( )
        {
            return new ColorfulReliefSettings( );
        }

        public override PreviewImageTypes PreviewImageType
        {
            get
            {
                return PreviewImageTypes.Rgb24AndGreyscale;
            }
        }

        public override PluginParameters PreviewParameters
        {
            get
            {
                // Previews always use thickness 1, whatever the editor holds.
                return new ColorfulReliefParameters( 1 );
            }
        }
    }
}
