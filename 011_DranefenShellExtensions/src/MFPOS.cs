namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// How SetMenuItemBitmaps reads its position argument: as a command ID or as a position.
    /// </summary>
    public enum MFPOS : uint
    {
        MF_BYCOMMAND = 0x00000000,
        MF_BYPOSITION = 0x00000400
    }
}
