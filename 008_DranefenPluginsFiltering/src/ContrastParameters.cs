namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Parameters of the contrast filter: the factor by which each channel is moved away from
	/// the middle grey (values[0] in ProcessPixel); 1 leaves the image as it is.
	/// </summary>
	public sealed class ContrastParameters : ColorFilterParameters
	{
		public ContrastParameters(float factor)
			: base(factor)
		{
		}
	}
}
