using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The OLE STGMEDIUM structure: the storage medium of data read from a data object. For
    /// TYMED_HGLOBAL, hGlobal is the global memory handle (for CF_HDROP an HDROP).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct STGMEDIUM
    {
        public uint tymed;
        public uint hGlobal;
        public uint pUnkForRelease;
    }
}
