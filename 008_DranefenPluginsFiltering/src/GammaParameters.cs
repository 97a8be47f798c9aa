namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Gamma of each channel, 0.2 to 5, taken in the blue, green, red order that the gamma
	/// settings and preview pass; the lookup tables are filled at once.
	/// </summary>
	public sealed class GammaParameters : BaseGammaParameters
	{
		public GammaParameters(float blue, float green, float red)
		{
			SetGammaValue(red, green, blue);
		}
	}
}
