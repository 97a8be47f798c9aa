namespace Dranefen.PluginsInterface.Artwork {
	/// <summary>
	/// Reprezentuje krok artworka, gdy nie ma przypisania pluginu, a jedynie klucz pod jakim wpis o nim znajduje się w bazie danych
	/// </summary>
	public class KeyBasedArtworkStep : ArtworkStepBase {
		private string key;

		public KeyBasedArtworkStep(string key, PluginParameters parameters, string title, bool autoScaleParameters) : base(parameters, title, autoScaleParameters) {
			this.key = key;
		}

		/// <summary>
		/// The parameters are scaled with the artwork.
		/// </summary>
		public KeyBasedArtworkStep(string key, PluginParameters parameters, string title) : this(key, parameters, title, true) {
		}

		/// <summary>
		/// Pobiera klucz wpisu w bazie danych artworków
		/// </summary>
		public string Key {
			get { return key; }
		}
	}
}
