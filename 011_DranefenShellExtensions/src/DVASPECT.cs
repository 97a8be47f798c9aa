namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The aspect of data asked of a data object.
    /// </summary>
    public enum DVASPECT : uint
    {
        DVASPECT_CONTENT = 1,
        DVASPECT_THUMBNAIL = 2,
        DVASPECT_ICON = 4,
        DVASPECT_DOCPRINT = 8
    }
}
