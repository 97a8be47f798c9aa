using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The shell's IContextMenu interface: Explorer asks the handler to add its items to a menu,
    /// to run a chosen item and to give the help text of an item.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("000214e4-0000-0000-c000-000000000046")]
    public interface IContextMenu
    {
        /// <summary>
        /// Returns, as an HRESULT with severity success, one more than the largest command offset
        /// used.
        /// </summary>
        [PreserveSig]
        int QueryContextMenu(HMenu hmenu, int iMenu, int idCmdFirst, int idCmdLast, CMF uFlags);

        /// <summary>
        /// pici points to a CMINVOKECOMMANDINFO (see INVOKECOMMANDINFO).
        /// </summary>
        void InvokeCommand(IntPtr pici);

        void GetCommandString(int idcmd, uint uflags, int reserved, IntPtr commandstring, int cch);
    }
}
