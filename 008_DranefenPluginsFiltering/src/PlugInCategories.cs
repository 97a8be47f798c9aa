namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Plug-in type names.
	/// </summary>
	internal static class PlugInCategories
	{
		internal const string Filter = "Filter";
	}
}
