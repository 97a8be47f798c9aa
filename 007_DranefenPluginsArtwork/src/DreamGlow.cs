/*
 * Defines two glow artworks that share GlowParameters, a strength byte and a radius byte, and the
 * GlowSettings editor. DreamGlow opens a layer block, applies brightness of minus half the
 * strength, tent-blurs by the radius, and screen-blends the layer onto the current surface.
 * SunnyGlow opens its block on the original input and blurs before it applies brightness of minus
 * the full strength. It then merges the result with the Addition blender. Each artwork supplies
 * its own preview parameters.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Dranefen.General.Controls;
using Dranefen.Imaging;
using Dranefen.Plugins.Filtering;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.GUI;

namespace Dranefen.Plugins.Artwork
{
	[Key("DreamGlow")]
	[Guid("463490a1-11e8-4fb0-aff3-4b1458f73a40")]
	public class DreamGlowArtwork : CommonArtworkPlugin
	{
		private static readonly Version vrsn = new Version(1, 0, 0, 0);
		public override string Author { get { return ""; } }
		public override string Title { get { return ""; } }
		public override string Description { get { return ""; } }
		public override Version Version { get { return vrsn; } }
		
		private readonly DateTime releaseDate = new DateTime(2008, 11, 9);
		public override DateTime ReleaseDate { get { return releaseDate; } }
		
		private readonly string webSite = "";
		public override string WebSite { get { return webSite; } }

		public override string Category { get { return ""; } }
		public override string Type { get { return ""; } }
		
		public DreamGlowArtwork() : base(new ArtworkConfiguration("")) {}
		
		public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
		{
			// The as cast gives null for any other parameter type, so both Strength and Radius
			// reads expect a GlowParameters instance.
			GlowParameters parameters = artworkParameters as GlowParameters;
			
			stepsContainer.BeginLayerBlock();
			// The byte is promoted to int before the division and negation, so it cannot wrap.
			// Strength 64 gives -32 and strength 255 gives -127, because integer division
			// truncates.
			stepsContainer.AddStep(new KeyBasedArtworkStep("", new BrightnessParameters(-(parameters.Strength / 2)), ""));
			// Blurring comes after the brightness change here, which is the reverse of the order
			// in GlowArtwork.
			stepsContainer.AddStep(new KeyBasedArtworkStep("", new TentBlurParameters(parameters.Radius), ""));
			// The Photoshop-style Screen mode is converted into blending parameters and applied to
			// the current surface.
			stepsContainer.EndLayerBlock(PhotoshopBlenders.FromMode(PhotoshopBlenders.BlendMode.Screen), BelndingTargets.Current);
		}
		
		public override PluginParameters DefaultParameters { get { return null; } }
		public override PluginSettingsEditor CreateSettingsDialog() { return new GlowSettings(); }
		public override PreviewImageTypes PreviewImageType { get { return PreviewImageTypes.Image; } }
		/// <summary>
		/// Arguments are strength then radius, so the preview uses strength 64 and radius 9.
		/// </summary>
		public override PluginParameters PreviewParameters { get { return new GlowParameters(64, 9); } }
	}

	[Key("SunnyGlow")]
	[Guid("74d5be9d-c65f-42ef-b66d-ed1d883a19cf")]
	public class GlowArtwork : CommonArtworkPlugin
	{
		private static readonly Version vrsn = new Version(1, 0, 0, 0);
		public override string Author { get { return ""; } }
		public override string Title { get { return ""; } }
		public override string Description { get { return ""; } }
		public override Version Version { get { return vrsn; } }
		
		private readonly DateTime releaseDate = new DateTime(2008, 11, 9);
		public override DateTime ReleaseDate { get { return releaseDate; } }
		
		private readonly string webSite = "";
		public override string WebSite { get { return webSite; } }

		public override string Category { get { return ""; } }
		public override string Type { get { return ""; } }
		
		public GlowArtwork() : base(new ArtworkConfiguration("")) {}
		
		public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams)
		{
			GlowParameters parameters = artworkParameters as GlowParameters;
			
			// Unlike DreamGlow, the block is opened with InputSurface.Original instead of the
			// default input.
			stepsContainer.BeginLayerBlock(InputSurface.Original);
			stepsContainer.AddStep(new KeyBasedArtworkStep("", new TentBlurParameters(parameters.Radius), ""));
			// Uses the full strength, so strength 128 gives a brightness of -128.
			stepsContainer.AddStep(new KeyBasedArtworkStep("", new BrightnessParameters(-parameters.Strength), ""));
			// No blending target is passed here, unlike DreamGlow, which names
			// BelndingTargets.Current.
			stepsContainer.EndLayerBlock(new BlendingParameters(Blenders.Addition));
		}
		
		public override PluginParameters DefaultParameters { get { return null; } }
		public override PluginSettingsEditor CreateSettingsDialog() { return new GlowSettings(); }
		public override PreviewImageTypes PreviewImageType { get { return PreviewImageTypes.Image; } }
		/// <summary>
		/// The preview uses strength 128 and radius 1, so the blur is minimal.
		/// </summary>
		public override PluginParameters PreviewParameters { get { return new GlowParameters(128, 1); } }
	}
	
	/// <summary>
	/// The constructor takes strength first even though the fields declare radius first, so callers
	/// must pass arguments in the order (strength, radius).
	/// </summary>
	public class GlowParameters : PluginParameters
	{
		private byte radius;
		private byte strength;
		
		public GlowParameters(byte strength, byte radius) {
			this.strength = strength;
			this.radius = radius;
		}
		
		public byte Radius { get { return radius; } }
		public byte Strength { get { return strength; } }
	}
}
