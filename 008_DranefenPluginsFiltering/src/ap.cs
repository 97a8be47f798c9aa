// Stand-in for hidden strings. The filters read some of their own texts through ap.cv(id) from a
// hidden string table that is not part of the source. Nothing is decoded here: each id gives a
// fixed placeholder made from the id (the same id always gives the same text).
namespace Dranefen.Plugins.Filtering
{
	internal static class ap
	{
		internal static string cv(int id)
		{
			return "str" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
