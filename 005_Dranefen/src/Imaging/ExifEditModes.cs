namespace Dranefen.Imaging
{
	/// <summary>
	/// How a tag's value is edited. None, the default value, means the mode is not set and is
	/// taken from the property type.
	/// </summary>
	public enum ExifEditModes
	{
		None = 0,
		String,
		NotDefined,
		Rational,
		Number,
		BinaryChoice,
		DateTime
	}
}
