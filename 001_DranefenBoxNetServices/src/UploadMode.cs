namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// How an upload stores its file; the name is the upload address's path part ("upload": a
	/// new file in the target folder).
	/// </summary>
	public enum UploadMode
	{
		Upload
	}
}
