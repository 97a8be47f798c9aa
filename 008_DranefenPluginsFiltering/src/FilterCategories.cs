namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Filter menu groups.
	/// </summary>
	internal static class FilterCategories
	{
		internal const string Artistic = "Artistic";
		internal const string Color = "Color";
		internal const string Technical = "Technical";
	}
}
