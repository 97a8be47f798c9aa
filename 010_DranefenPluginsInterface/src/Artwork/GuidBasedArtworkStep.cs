/*
 * An artwork step that names the plugin producing its image by Guid; parameters, title and the
 * scaling flag go to ArtworkStepBase.
 */
using System;

namespace Dranefen.PluginsInterface.Artwork {
	public class GuidBasedArtworkStep : ArtworkStepBase {
		private Guid pluginGuid;

		public GuidBasedArtworkStep(Guid pluginGuid, PluginParameters parameters, string title, bool autoScaleParameters) : base(parameters, title, autoScaleParameters) {
			this.pluginGuid = pluginGuid;
		}

		/// <summary>
		/// Pobiera GUID modułu odpowiedzialnego za wygenerowanie obrazka
		/// </summary>
		public Guid PluginGuid {
			get { return pluginGuid; }
		}
	}
}
