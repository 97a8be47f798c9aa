namespace Dranefen.Thumbnails
{
	/// <summary>
	/// The square thumbnail sizes the thumbnail pre-cache makes; each value is the side in pixels.
	/// </summary>
	public enum ThumbnailSize
	{
		Size64 = 64,
		Size128 = 128,
		Size256 = 256,
		Size512 = 512,
		Size1024 = 1024
	}
}
