namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Texts of the fish-eye and flip filters.
	/// </summary>
	internal static class Localization
	{
		internal const string FE_Title = "Fish Eye";
		internal const string Categories_Distortions = "Distortions";
		internal const string FG_Title = "Flip";
		internal const string DS_DreamscapeImageTransformation = "Flips the image horizontally and/or vertically";
	}
}
