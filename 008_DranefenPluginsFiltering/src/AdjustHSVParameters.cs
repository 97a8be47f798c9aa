namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Parameters of the HSV adjustment: the hue shift in degrees (-180..180) and the relative
	/// saturation and brightness changes (0.5 = +50%, -1 = -100%); all zero is neutral.
	/// </summary>
	public sealed class AdjustHSVParameters : ColorFilterParameters
	{
		public AdjustHSVParameters(float hueChange, float saturationChange, float brightnessChange)
			: base(hueChange, saturationChange, brightnessChange)
		{
		}
	}
}
