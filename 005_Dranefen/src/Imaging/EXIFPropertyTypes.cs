using System.Xml.Serialization;

namespace Dranefen.Imaging
{
	/// <summary>
	/// EXIF/TIFF value types, as in PropertyItem.Type. The short names (Short, Long, ...) are the
	/// TIFF names of the same values, left out of XML so ExifTag's type attribute keeps one name
	/// per value.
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

		[XmlIgnore] Byte = ExifTypeUnsignedByte,
		[XmlIgnore] String = ExifTypeString,
		[XmlIgnore] Short = ExifTypeUnsignedChar,
		[XmlIgnore] Long = ExifTypeUnsignedInt,
		[XmlIgnore] Rational = ExifTypeUnsignedRational,
		[XmlIgnore] SByte = ExifTypeSignedByte,
		[XmlIgnore] Undefined = ExifTypeUndefined,
		[XmlIgnore] SShort = ExifTypeSignedChar,
		[XmlIgnore] SLong = ExifTypeSignedInt,
		[XmlIgnore] SRational = ExifTypeSignedRational,
		[XmlIgnore] Float = ExifTypeFloat,
		[XmlIgnore] Double = ExifTypeDouble
	}
}
