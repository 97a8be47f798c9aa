/*
 * Immutable pair of horizontal and vertical resolutions, stored exactly as passed, with no range
 * checks.
 */
namespace Dranefen.PluginsInterface.AutoDesigner {
	public sealed class DpiSettings {
		private float horizontalResolution;
		private float verticalResolution;

		public DpiSettings(float horizontalResolution, float verticalResolution) {
			this.horizontalResolution = horizontalResolution;
			this.verticalResolution = verticalResolution;
		}

		public float HorizontalResolution {
			get { return horizontalResolution; }
		}

		public float VerticalResolution {
			get { return verticalResolution; }
		}
	}
}
