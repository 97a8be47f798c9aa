namespace Dranefen.Global
{
    /// <summary>
    /// Flags of shell32's SHChangeNotify (ShlObj.h SHCNF_*) telling how the item arguments are
    /// given; only the one this program uses.
    /// </summary>
    public enum HChangeNotifyFlags : uint
    {
        /// <summary>The items are ITEMIDLISTs (unused, null, with SHCNE_ASSOCCHANGED).</summary>
        SHCNF_IDLIST = 0x0000
    }
}
