using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// SHCOLUMNINIT, passed by pointer: the folder whose items the columns are asked for.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public class LPCSHCOLUMNINIT
    {
        public uint dwFlags;
        public uint dwReserved;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string wszFolder;
    }
}
