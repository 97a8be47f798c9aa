// Stand-in for hidden strings: the original library kept these texts in an encoded table behind
// numbered members. Nothing is decoded here; each member holds a fixed placeholder made from its
// number.
namespace Dranefen.GUI
{
	internal static class R
	{
		internal static readonly string _72033343 = "R_72033343";
		internal static readonly string _72033364 = "R_72033364";
	}
}
