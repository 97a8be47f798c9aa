// Stand-in for hidden strings: the original library read these strings from an encoded table.
// Nothing is decoded here; each id gives a fixed placeholder made from the id, which is also a
// valid XML name (ExtendedFolderData writes element names with it).
namespace Dranefen.GUI
{
	internal static class r
	{
		internal static string fs(int id)
		{
			return "fs_" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
