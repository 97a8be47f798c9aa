/// <summary>
/// The colour conversions of the quick commands (ModeDescription applies them), and the warnings
/// that ModeDescription words for the batch form.
/// </summary>
public enum DisplayMode
{
	GrayScale,
	BlackAndWhite,
	Negative,
	CompressionQualityTooLow,
	ImageResizeFailed,
	OverwriteRequested
}
