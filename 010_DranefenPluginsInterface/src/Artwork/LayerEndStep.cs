/*
 * Holds what ArtworkStepsContainer.EndLayerBlock records: how to blend the closed layer and into
 * which target. It does not derive from ArtworkStepBase.
 */
using Dranefen.Imaging;

namespace Dranefen.PluginsInterface.Artwork {
	public class LayerEndStep {
		private BlendingParameters blendingParameters;
		private BelndingTargets target;

		public LayerEndStep(BlendingParameters blendParams, BelndingTargets target) {
			this.blendingParameters = blendParams;
			this.target = target;
		}

		public BlendingParameters BlendParams {
			get { return blendingParameters; }
		}

		public BelndingTargets Target {
			get { return target; }
		}
	}
}
