namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// Standard clipboard formats.
    /// </summary>
    public enum CLIPFORMAT : uint
    {
        CF_TEXT = 1,
        CF_BITMAP = 2,
        CF_UNICODETEXT = 13,
        CF_HDROP = 15
    }
}
