namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Texts of the HSV adjustment and motion blur filters.
	/// </summary>
	internal static class Strings
	{
		internal const string ColorFilterType = "Hue/Saturation";
		internal const string ColorFilterCategory = "Color manipulations";
		internal const string ColorFilterTitle = "Adjust HSV";
		internal const string ColorFilterDescription = "Adjusts the hue, saturation and brightness of the image";
		internal const string FilterMotionBlur = "Motion Blur";
		internal const string QuickBlurCategory = "Blur";
		internal const string QuickBlurDescription = "Blurs the image along a direction";
	}
}
