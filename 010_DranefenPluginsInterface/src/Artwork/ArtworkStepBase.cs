namespace Dranefen.PluginsInterface.Artwork {
	/// <summary>
	/// One step of an artwork recipe; holds the parameters, display title and scaling flag, all
	/// fixed at construction.
	/// </summary>
	public abstract class ArtworkStepBase {
		private PluginParameters parameters;
		private string title;
		private bool enableScaleParameters;

		public ArtworkStepBase(PluginParameters parameters, string title, bool autoScaleParameters) {
			this.enableScaleParameters = autoScaleParameters;
			this.parameters = parameters;
			this.title = title;
		}

		/// <summary>
		/// Pobiera parametry używane podczas generowania grafiki
		/// </summary>
		public PluginParameters Parameters {
			get { return parameters; }
		}

		/// <summary>
		/// Pobiera tytuł grafiki wygenerowanej w tym kroku
		/// </summary>
		public string Title {
			get { return title; }
		}

		/// <summary>
		/// Carries the value passed as autoScaleParameters to the constructor unchanged.
		/// </summary>
		public bool AutoScaleParameters {
			get { return enableScaleParameters; }
		}
	}
}
