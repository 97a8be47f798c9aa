namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Parameters of the colorize filter: the hue (degrees, 0..359), saturation (0..1) and value
	/// (0..1) that every pixel is given; -1 keeps the pixel's own component.
	/// </summary>
	public sealed class ColorizeParameters : ColorFilterParameters
	{
		public ColorizeParameters(float hue, float saturation, float value)
			: base(hue, saturation, value)
		{
		}
	}
}
