/*
 * Gives fixed answers for the abstract ArtworkPluginBase members: no preview image, no default
 * parameters, always browsable, and a type of PluginType.CommonArtworkControls.
 */
using System;
using System.Drawing;

namespace Dranefen.PluginsInterface.Artwork {
	public abstract class CommonArtworkPlugin : ArtworkPluginBase {
		protected CommonArtworkPlugin(PluginConfiguration configuration) : base(configuration) {
		}

		#region ArtworkPluginBase Members

		/// <summary>
		/// Any call throws, so a derived plugin yields no artwork steps this way unless it
		/// overrides the method.
		/// </summary>
		public override void GenerateArtworkSteps(ArtworkStepsContainer stepsContainer, PluginParameters artworkParameters, GlobalArtworkParams globalParams) {
			throw new Exception("Method not needed to be called.");
		}

		public override Bitmap PreviewImage {
			get { return null; }
		}

		public override bool Browsable {
			get { return true; }
		}

		public override PluginParameters DefaultParameters {
			get { return null; }
		}

		public override string Type {
			get { return PluginType.CommonArtworkControls; }
		}
		#endregion
	}
}
