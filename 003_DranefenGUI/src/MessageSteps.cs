namespace Dranefen.GUI
{
	/// <summary>
	/// Possible actions of a MessageStepsEventArgs[e].
	/// </summary>
	public enum MessageSteps
	{
		/// <summary>
		/// Previous is 0, so an unset step reads as Previous.
		/// </summary>
		Previous,
		Next
	}
}
