using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// SHCOLUMNINFO: the description of one column (id, value type, format, width, state flags,
    /// title and description).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public struct SHCOLUMNINFO
    {
        public LPCSHCOLUMNID scid;
        public ushort vt;
        public uint fmt;
        public uint cChars;
        public uint csFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string wszTitle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string wszDescription;
    }
}
