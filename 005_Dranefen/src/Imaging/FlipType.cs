namespace Dranefen.Imaging
{
	/// <summary>
	/// Mirror axis used by ImageEditor.Flip.
	/// </summary>
	public enum FlipType
	{
		FlipHorizontal,
		FlipVertical,
		FlipHorizontalVertical
	}
}
