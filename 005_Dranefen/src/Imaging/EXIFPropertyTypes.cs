namespace Dranefen.Imaging
{
	/// <summary>
	/// EXIF/TIFF value types, as in PropertyItem.Type. The short names (Short, Long, ...) are the
	/// TIFF names of the same values.
	/// </summary>
	public enum EXIFPropertyTypes : short
	{
		ExifTypeUnsignedByte = 1,
		ExifTypeString = 2,
		ExifTypeUnsignedChar = 3,
		ExifTypeUnsignedInt = 4,
		ExifTypeUnsignedRational = 5,
		ExifTypeSignedByte = 6,
		ExifTypeUndefined = 7,
		ExifTypeSignedChar = 8,
		ExifTypeSignedInt = 9,
		ExifTypeSignedRational = 10,
		ExifTypeFloat = 11,
		ExifTypeDouble = 12,

		Byte = ExifTypeUnsignedByte,
		String = ExifTypeString,
		Short = ExifTypeUnsignedChar,
		Long = ExifTypeUnsignedInt,
		Rational = ExifTypeUnsignedRational,
		SByte = ExifTypeSignedByte,
		Undefined = ExifTypeUndefined,
		SShort = ExifTypeSignedChar,
		SLong = ExifTypeSignedInt,
		SRational = ExifTypeSignedRational,
		Float = ExifTypeFloat,
		Double = ExifTypeDouble
	}
}
