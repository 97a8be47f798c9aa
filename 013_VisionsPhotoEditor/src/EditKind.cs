/// <summary>
/// What an ImageHistoryEntry restores: pixels of the image, or its EXIF properties.
/// </summary>
internal enum EditKind
{
	BitmapChanged,
	ExifChanged
}
