using System;
using System.Runtime.InteropServices;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// Simple MAPI MapiRecipDesc (one recipient of MAPISendMail).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class MapiRecipDesc
    {
        public int reserved;
        public int recipClass;
        public string name;
        public string address;
        public int eIDSize;
        public IntPtr entryID;
    }
}
