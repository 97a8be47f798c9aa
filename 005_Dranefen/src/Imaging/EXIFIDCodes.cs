namespace Dranefen.Imaging
{
	/// <summary>
	/// EXIF/TIFF tag ids (PropertyItem.Id) of the tags the program names.
	/// </summary>
	public enum EXIFIDCodes
	{
		Unknown = 0,
		ImageDescription = 0x010E,
		EquipMake = 0x010F,
		EquipModel = 0x0110,
		XResolution = 0x011A,
		YResolution = 0x011B,
		ResolutionUnit = 0x0128,
		Software = 0x0131,
		DateTime = 0x0132,
		Artist = 0x013B,
		ThumbnailDateTime = 0x5033,
		Copyright = 0x8298,
		ExifExpTime = 0x829A,
		ExifExpProg = 0x8822,
		ExifISOSpeed = 0x8827,
		ExifDTOrig = 0x9003,
		ExifDTDigitized = 0x9004,
		ComponentsConfiguration = 0x9101,
		ExifShutterSpeed = 0x9201,
		ExifAperture = 0x9202,
		ExifBrightness = 0x9203,
		ExifSubjectDist = 0x9206,
		ExifLightSource = 0x9208,
		ExifFlash = 0x9209,
		ExifPixXDim = 0xA002,
		ExifPixYDim = 0xA003,
		ExifImageWidth = ExifPixXDim,
		ExifImageHeight = ExifPixYDim
	}
}
