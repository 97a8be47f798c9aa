namespace Dranefen.Global
{
    /// <summary>
    /// Event ids of shell32's SHChangeNotify (ShlObj.h SHCNE_*); only the one this program sends.
    /// </summary>
    public enum HChangeNotifyEventID : int
    {
        /// <summary>A file type association changed.</summary>
        SHCNE_ASSOCCHANGED = 0x08000000
    }
}
