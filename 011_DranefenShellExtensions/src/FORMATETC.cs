using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The OLE FORMATETC structure: the clipboard format, target device, aspect, index and
    /// storage medium asked of a data object.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FORMATETC
    {
        public CLIPFORMAT cfFormat;
        public uint ptd;
        public DVASPECT dwAspect;
        public int lindex;
        public TYMED tymed;
    }
}
