namespace Dranefen.Imaging
{
	/// <summary>
	/// Clockwise rotation used by ImageEditor.Rotate.
	/// </summary>
	public enum RotateType
	{
		Rotate90,
		Rotate180,
		Rotate270
	}
}
