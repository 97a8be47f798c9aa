namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// How the dated backup folder is named (BoxNetConfiguration.GetFolderNameFormat); the values
	/// are the configuration panel's combo box indexes.
	/// </summary>
	public enum BackupFolderNameStyle
	{
		Normal,
		Extended
	}
}
