namespace Dranefen.Global
{
    /// <summary>
    /// Texts of the Global assembly's panels.
    /// </summary>
    internal static class Resources
    {
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_WebOptimized = "High quality";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_Default = "Default";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_Low = "Low";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_LowBand = "Low bandwidth";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityNames_Custom = "Custom";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_WebOptimized = "Nearly no visible loss; for prints and archives.";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_Default = "Good quality at a moderate file size; for most photos and the web.";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_Low = "Small files with some visible loss; for previews.";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_QualityHints_LowBand = "Smallest files with clear loss; for slow connections.";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_ItemWithHint = "{0} ({1}%)";
        internal const string GlobalConfiguration_OptionsPage_JPEGQualityParams_Item = "{0}";
        internal const string GlobalConfiguration_OptionsPage_Strings_JPEGQualityParams_QualityValue = "{0}%";
    }
}
