using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The user32 menu calls and the shell32 drop-list call the context menu uses.
    /// </summary>
    public static class API
    {
        [DllImport("user32.dll")]
        public static extern HMenu CreatePopupMenu();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool InsertMenu(HMenu hMenu, int nPosition, MFMENU wFlags, IntPtr uIDNewItem, string lpNewItem);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool AppendMenu(HMenu hMenu, MFMENU uFlags, IntPtr uIDNewItem, string lpNewItem);

        [DllImport("user32.dll")]
        public static extern bool SetMenuItemBitmaps(HMenu hMenu, IntPtr uPosition, MFPOS uFlags, IntPtr hBitmapUnchecked, IntPtr hBitmapChecked);

        [DllImport("user32.dll")]
        public static extern int GetMenuItemCount(HMenu hMenu);

        /// <summary>
        /// DragQueryFile: with iFile 0xFFFFFFFF returns the number of items of the drop list;
        /// otherwise copies the path of item iFile into lpszFile and returns its length.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "DragQueryFile", CharSet = CharSet.Auto)]
        public static extern uint ragDragQueryFile(uint hDrop, uint iFile, StringBuilder lpszFile, int cch);
    }
}
