namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Plug-in type of filters that work on whole images.
	/// </summary>
	internal static class AutodetectPluginCategory
	{
		internal const string Image = "Image";
	}
}
