// Stand-in for hidden strings. StringResources.Get(id) reads from the same hidden string table as
// ap.cv(id) (the two share ids), so it gives the same placeholder for the same id. Nothing is
// decoded.
namespace Dranefen.Plugins.Filtering
{
	internal static class StringResources
	{
		internal static string Get(int id)
		{
			return ap.cv(id);
		}
	}
}
