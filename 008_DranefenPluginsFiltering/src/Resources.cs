namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Texts of the waves filter.
	/// </summary>
	internal static class Resources
	{
		internal const string FilterType_Waves = "Waves";
		internal const string Category_Distortion = "Distortions";
		internal const string FilterTitle_Waves = "Waves";
		internal const string FilterDescription_Waves = "Distorts the image with horizontal and vertical waves";
	}
}
