namespace Dranefen.Imaging
{
	/// <summary>
	/// Text encoding of an EXIF string value.
	/// </summary>
	public enum EncodingType
	{
		ASCII,
		UTF8,
		Unicode,
		Default
	}
}
