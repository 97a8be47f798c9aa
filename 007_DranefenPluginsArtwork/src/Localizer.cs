namespace Dranefen.Plugins.Artwork
{
	/// <summary>
	/// Texts of the X-ray artwork.
	/// </summary>
	internal static class Localizer
	{
		internal static class Strings
		{
			internal const string XRay = "X-Ray";
			internal const string ProjectContributors = "Project contributors";
			internal const string XRayDescription = "Gives the image the look of an X-ray picture";
			internal const string TypeBuiltin = "Builtin";
			internal const string Invert = "Invert";
			internal const string XRayTempFilter = "X-Ray step 1";
			internal const string XRayTempFilter2 = "X-Ray step 2";
		}
	}
}
