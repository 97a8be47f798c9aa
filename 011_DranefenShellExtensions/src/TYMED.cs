namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The storage medium kinds of an STGMEDIUM.
    /// </summary>
    public enum TYMED : uint
    {
        TYMED_HGLOBAL = 1,
        TYMED_FILE = 2,
        TYMED_ISTREAM = 4,
        TYMED_ISTORAGE = 8,
        TYMED_NULL = 0
    }
}
