namespace Dranefen.PluginsInterface.Artwork {
	/// <summary>
	/// Marker step: the following steps run on the other surface of the open layer block (the
	/// layer or the current image).
	/// </summary>
	public class SwitchActiveLayer {
	}
}
