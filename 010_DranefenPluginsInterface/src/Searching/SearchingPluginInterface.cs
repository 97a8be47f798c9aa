/*
 * Enums for search plugins: a cost scale, number comparison modes and text comparison modes.
 */
using Dranefen.General;

namespace Dranefen.PluginsInterface.Searching
{
	#region Enumerations

	/// <summary>
	/// Values rise with cost, so costs can be compared as numbers.
	/// </summary>
	public enum SearchCost
	{
		Lowest			=	0,
		Low				=	1,
		Medium			=	2,
		High			=	3,
		Highest			=	4
	}

	#region Compare Modes

	public enum CompareModes
	{
		Unknown			= 	0,
		AtMost			= 	1,
		Exactly			= 	2,
		AtLeast			= 	3
	}

	#endregion

	public enum TextCompareModes
	{
		Equals			=	0,
		Contains		=	1
	}

	#endregion
}
