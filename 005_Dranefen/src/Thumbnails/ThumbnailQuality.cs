namespace Dranefen.Thumbnails
{
	/// <summary>
	/// Largest size, in pixels, at which ThumbnailsManager stores cached thumbnails.
	/// </summary>
	public enum ThumbnailQuality
	{
		Size256 = 256
	}
}
