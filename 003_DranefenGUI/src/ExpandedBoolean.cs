namespace Dranefen.GUI
{
	/// <summary>
	/// This type can be used to just expand a boolean with a "Default"
	/// value.
	/// 
	/// The meaning of 'Default' will then be situation dependant.
	/// </summary>
	public enum ExpandedBoolean
	{
		/// <summary>
		/// True is 0, so an unset value reads True, not Default.
		/// </summary>
		True,
		False,
		Default
	}
}
