using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The shell's CMINVOKECOMMANDINFO structure. When the shell invokes a menu item by its
    /// offset, lpVerb holds that offset in its low word, which verb reads.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct INVOKECOMMANDINFO
    {
        public uint cbSize;
        public uint fMask;
        public IntPtr hwnd;
        public int verb;
        public IntPtr parameters;
        public IntPtr directory;
        public int Show;
        public uint HotKey;
        public IntPtr hIcon;
    }
}
