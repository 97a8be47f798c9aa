namespace Dranefen.GUI
{
	/// <summary>
	/// Possible units the ruler can measure with.
	/// </summary>
	public enum Units
	{
		/// <summary>
		/// Unknown is 0, the value held before a unit is chosen.
		/// </summary>
		Unknown,
		inches,
		cm,
		mm,
		points,
		picas,
		Inches = inches
	}
}
