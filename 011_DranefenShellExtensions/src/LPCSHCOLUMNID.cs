using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// SHCOLUMNID: a column named by its property set and property id.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LPCSHCOLUMNID
    {
        public Guid fmtid;
        public uint pid;
    }
}
