// Stand-in for hidden strings: the original kept the send box's home page address hidden. Nothing
// is decoded here; the member holds a fixed placeholder made from its name.
namespace Dranefen.Global.Virality
{
    internal static class DefaultSendBoxForm
    {
        internal const string DefaultHomePageUrl = "DefaultSendBoxForm_DefaultHomePageUrl";
    }
}
