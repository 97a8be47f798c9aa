namespace Dranefen.PluginsInterface.AutoDesigner
{
    /// <summary>
    /// Element and attribute names of the saved auto-designer user state.
    /// </summary>
    public static class ProjectData
    {
        public const string strPluginGuid = "PluginGuid";
        public const string strItemData = "ItemData";
        public const string strElement = "Element";
        public const string strElementName = "Name";
        public const string strElementNamespace = "Namespace";
        public const string strElementTypeName = "TypeName";
    }
}
