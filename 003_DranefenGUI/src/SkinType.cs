namespace Dranefen.GUI
{
	/// <summary>
	/// The type of skin the control is using.
	/// </summary>
	public enum SkinType
	{
		/// <summary>
		/// Use the default skin provided by the developer.
		/// </summary>
		Default,

		/// <summary>
		/// Inherit the skin of a higher level control.
		/// </summary>
		Inherit,

		/// <summary>
		/// Use custom path as skin path.
		/// </summary>
		Custom,
		Bar,
		Container,
		DefaultMenuColor,
		HTMLColor,
		HTMLColor2,
		NotSkinned,
		Shadow,
		Static,
		Text,
		White,
		Skin
	}
}
