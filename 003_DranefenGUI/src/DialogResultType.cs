namespace Dranefen.GUI
{
	/// <summary>
	/// Contains the possible return values for a dialog box.
	/// 
	/// To work around the fact that object (0) is default, this enum is shifted.
	/// You'll have to workaround around this shift in code.
	/// 
	/// It's more efficient than mapping it.
	/// </summary>
	public enum DialogResultType
	{
		/// <summary>
		/// None is 0, so default(DialogResultType) and any zeroed field read as None.
		/// </summary>
		None,

		OK,
		OKAll,
		
		Cancel,
		CancelAll,

		Abort,
		AbortAll,

		Retry,
		RetryAll,

		Ignore,
		IgnoreAll,

		Yes,
		YesToAll,

		No,
		NoToAll
	}
}
