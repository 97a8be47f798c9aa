// Stand-in for hidden strings: the original program read these strings (texts, control and
// resource names, file-dialog filters) from an encrypted table. Nothing is decoded here; each id
// gives a fixed placeholder made from the id, the same for bop and GetString.
using System.Globalization;

internal static class StringTable
{
	internal static string bop(int id)
	{
		return GetString(id);
	}

	internal static string GetString(int id)
	{
		return "StringTable_" + id.ToString(CultureInfo.InvariantCulture);
	}
}
