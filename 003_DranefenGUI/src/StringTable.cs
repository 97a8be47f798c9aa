// Stand-in for hidden strings: the original library read these strings from an encoded table.
// Nothing is decoded here; each id gives a fixed placeholder made from the id.
namespace Dranefen.GUI
{
	internal static class StringTable
	{
		internal static string Get(int id)
		{
			return "StringTable_" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
