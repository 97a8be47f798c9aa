namespace Dranefen.PluginsInterface
{
    /// <summary>
    /// Plugin type names shared between plugins and the host that groups them by Type.
    /// </summary>
    public static class PluginType
    {
        /// <summary>
        /// Artwork plugins that only supply shared controls.
        /// </summary>
        public const string CommonArtworkControls = "CommonArtworkControls";
    }
}
