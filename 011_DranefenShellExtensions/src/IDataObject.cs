using System;
using System.Runtime.InteropServices;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The OLE IDataObject interface, as far as the handler uses it: GetData, the first method of
    /// its table, reads the selection in a given format.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000010e-0000-0000-c000-000000000046")]
    public interface IDataObject
    {
        void GetData(ref FORMATETC a, ref STGMEDIUM b);
    }
}
