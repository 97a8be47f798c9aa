namespace Dranefen.GUI
{
	/// <summary>
	/// The type of texture wrapping that is to be used.
	/// </summary>
	public enum TextureWrapMode
	{
		/// <summary>
		/// Tile is 0, so an unset wrap mode means Tile.
		/// </summary>
		Tile,
		Stretch,
		None,
		Tiled = Tile,
		Clamp,
		TileX,
		Stretched = Stretch
	}
}
