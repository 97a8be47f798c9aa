using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The shell's IColumnProvider interface: adds columns to Explorer's Details view (Windows XP).
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("E8025004-1C42-11d2-BE2C-00A0C9A83DA1")]
    public interface IColumnProvider
    {
        [PreserveSig]
        Int32 Initialize(LPCSHCOLUMNINIT psci);

        [PreserveSig]
        Int32 GetColumnInfo(Int32 dwIndex, out SHCOLUMNINFO psci);

        [PreserveSig]
        Int32 GetItemData(LPCSHCOLUMNID pscid, LPCSHCOLUMNDATA pscd, out Object pvarData);
    }
}
