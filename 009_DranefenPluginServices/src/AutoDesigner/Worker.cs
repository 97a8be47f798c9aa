using System;
using Dranefen.PluginsInterface.AutoDesigner;

namespace Dranefen.PluginServices.AutoDesigner {
	/// <summary>
	/// The drawing of one layer of a page: which layer, its place in the page and what it drew.
	/// </summary>
	internal sealed class Worker {
		private Layer layer;
		private int layerNumber;
		private MasterProcessParameters masterParameters;
		private TargetSurface outputSurface;
		private bool layerFromCache;
		private DateTime threadStartingTime;

		public Layer Layer {
			get { return layer; }
			set { layer = value; }
		}

		public int LayerNumber {
			get { return layerNumber; }
			set { layerNumber = value; }
		}

		public MasterProcessParameters MasterParameters {
			get { return masterParameters; }
			set { masterParameters = value; }
		}

		/// <summary>
		/// Null while the layer is not drawn, or when it is hidden.
		/// </summary>
		public TargetSurface OutputSurface {
			get { return outputSurface; }
			set { outputSurface = value; }
		}

		public bool LayerFromCache {
			get { return layerFromCache; }
			set { layerFromCache = value; }
		}

		public DateTime ThreadStartingTime {
			get { return threadStartingTime; }
			set { threadStartingTime = value; }
		}
	}
}
