using System.Resources;

namespace Dranefen.GlobalConfiguration
{
    /// <summary>
    /// Resources of the save dialog (ui.resx; the art is the blank
    /// placeholder).
    /// </summary>
    internal static class ui
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Dranefen.GlobalConfiguration.ui", typeof(ui).Assembly);

        internal static object GetObject(string name)
        {
            return resourceManager.GetObject(name);
        }
    }
}
