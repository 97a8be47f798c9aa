// Stand-in for hidden strings: the original kept the web service file names hidden. Nothing is
// decoded here; each member holds a fixed placeholder made from its name.
namespace Dranefen.Global.Virality
{
    internal static class FileNames
    {
        internal const string WeServices_RecommendationHandler_Name = "FileNames_WeServices_RecommendationHandler_Name";
    }
}
