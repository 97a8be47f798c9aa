namespace Dranefen.PluginsInterface.Artwork {
	/// <summary>
	/// Settings of an artwork plugin, with the state of its settings dialog.
	/// </summary>
	public class ArtworkConfiguration : StateEnabledPluginConfiguration {
		public ArtworkConfiguration(string name) : base(name) {
		}
	}
}
