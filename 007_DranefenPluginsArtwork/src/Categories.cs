namespace Dranefen.Plugins.Artwork
{
	/// <summary>
	/// Categories of the artwork plugins.
	/// </summary>
	internal static class Categories
	{
		internal const string Pixel = "Pixel";
	}
}
