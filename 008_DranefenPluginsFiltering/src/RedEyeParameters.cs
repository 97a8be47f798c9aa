namespace Dranefen.Plugins.Filtering
{
	/// <summary>
	/// Parameters of the red-eye filter: how far red must exceed green and blue (0..255) for a
	/// pixel to count as red eye, and the factor the corrected pixel is multiplied by.
	/// </summary>
	public sealed class RedEyeParameters : ColorFilterParameters
	{
		public RedEyeParameters(float threshold, float modifier)
			: base(threshold, modifier)
		{
		}
	}
}
