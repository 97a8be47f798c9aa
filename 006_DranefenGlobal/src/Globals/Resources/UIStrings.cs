namespace Dranefen.Global.Globals.Resources
{
    /// <summary>
    /// Texts of MainApplication's messages.
    /// </summary>
    internal static class UIStrings
    {
        internal const string ContinueToSetWallpaper = "Set \"{0}\" as the desktop wallpaper?";
        internal const string Confirmation = "Confirmation";
        internal const string SetWallpaperIsUnaviliable = "The wallpaper could not be set.\r\nError: {0}";
        internal const string SetWallpaperFailed = "Set Wallpaper Failed";
        internal const string NoPrintersAreInstalled = "No printers are installed. Install a printer and try again.";
        internal const string PrintFail = "Print";
        internal const string ExceptionWhileOpenLink = "The link could not be opened.\r\nError: {0}";
        internal const string Error = "Error";
        internal const string SendToMailLoadListAnnouncement = "The list of files is empty or could not be read.";
        internal const string SendToMailTitle = "No Files";
        internal const string Print = "Images";
        internal const string TerminalServicesScanerAnnouncement = " does not support Terminal Services sessions.";
        internal const string TerminalServicesScanningTitle = "Terminal Services";
    }
}
