/*
 * Recorded by BeginLayerBlock; holds the surface the new layer is copied from.
 */
namespace Dranefen.PluginsInterface.Artwork {
	public class LayerStartStep {
		private InputSurface source;

		public LayerStartStep(InputSurface copyFrom) {
			this.source = copyFrom;
		}

		public InputSurface CopyFrom {
			get { return source; }
		}
	}
}
