namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Parameters of the brightness filter: the offset added to each of R, G and B
	/// (values[0] in ProcessPixel).
	/// </summary>
	public sealed class BrightnessParameters : ColorFilterParameters
	{
		public BrightnessParameters(float offset)
			: base(offset)
		{
		}
	}
}
