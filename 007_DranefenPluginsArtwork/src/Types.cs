namespace Dranefen.Plugins.Artwork
{
	/// <summary>
	/// Types of the artwork plugins.
	/// </summary>
	internal static class Types
	{
		internal const string Artwork = "Artwork";
	}
}
