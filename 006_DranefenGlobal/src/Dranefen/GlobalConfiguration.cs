using System.Resources;

namespace Dranefen
{
    /// <summary>
    /// Holds the save dialog's resources as GlobalConfiguration.ui (GlobalConfiguration.ui.resx, embedded as
    /// Dranefen.GlobalConfiguration.ui; the art is the blank placeholder). Internal, so the name
    /// stays out of the way of Dranefen.Global.GlobalConfiguration outside this assembly.
    /// </summary>
    internal static class GlobalConfiguration
    {
        internal static class ui
        {
            private static readonly ResourceManager resourceManager = new ResourceManager("Dranefen.GlobalConfiguration.ui", typeof(ui).Assembly);

            internal static object GetObject(string name)
            {
                return resourceManager.GetObject(name);
            }
        }
    }
}
