namespace Dranefen.Common
{
	/// <summary>
	/// Settings the GUI library's controls start from.
	/// </summary>
	public static class InternalSettings
	{
		/// <summary>
		/// The skin of the buttons: Skin_Data_Button of the Dranefen.Skin resources.
		/// </summary>
		public const string BUTTON_SKIN_PATH = "Skin_Data_Button";
	}
}
