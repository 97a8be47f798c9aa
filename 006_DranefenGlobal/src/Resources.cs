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

        // Licensing: the licence file ({0} = local application data folder, {1} = product name in
        // lower case), the licence errors, the texts the licence hashes are made from, the web shop
        // and the registration banner.
        internal const string LicenseFileFormatString = "{0}/{1}.lic";
        internal const string InvalidSerialExceptionMessage = "The serial key is not valid for this name, e-mail and product.";
        internal const string InvalidActivationKeyExceptionMessage = "The activation key does not match the license.";
        internal const string InvalidComputerNameExceptionMessage = "The license was activated on another computer.";
        internal const string ProductDoesntMatchExceptionMessage = "The license is for another product.";
        internal const string LicenseExpiredExceptionMessage = "The license has expired.";
        internal const string LicenseWasRevokedExceptionMessage = "The license was revoked.";
        internal const string LicenseNotValidatedExceptionMessage = "The license could not be validated online.";
        internal const string InvalidLicenseExceptionMessage = "The license is not valid.";
        internal const string HardwareLockDataToolTip = "Computer: {0}";
        internal const string ClientDataToolTip = "{0} {1} <{2}>";
        internal const string URL_WebShop = "http://www.dranefen-solutions.com/";

        internal static System.Drawing.Bitmap Image_LicenceBanner
        {
            get { return (System.Drawing.Bitmap)Dranefen.Properties.Resources.ResourceManager.GetObject("Image_LicenceBanner"); }
        }
    }
}
