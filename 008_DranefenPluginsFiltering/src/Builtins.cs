namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Type name and author details shared by the built-in filters.
	/// </summary>
	internal static class Builtins
	{
		internal const string GeneralTypeName = "Builtin";
		internal const string Copyright = "Built-in filters";
		internal const string WebSite = "http://www.imaging.example";
	}
}
