namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Menu categories of the built-in filters.
	/// </summary>
	internal static class BuiltInCategories
	{
		internal const string Blur = "Blur";
		internal const string Warp = "Distortions";
	}
}
