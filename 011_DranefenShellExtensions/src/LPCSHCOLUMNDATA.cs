using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// SHCOLUMNDATA, passed by pointer: the item whose column value is asked for.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class LPCSHCOLUMNDATA
    {
        public uint dwFlags;
        public uint dwFileAttributes;
        public uint dwReserved;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwszExt;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszFile;
    }
}
