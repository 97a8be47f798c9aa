using System;
using System.Runtime.InteropServices;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// Simple MAPI MapiMessage, as MAPISendMail takes it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class MapiMessage
    {
        public int reserved;
        public string subject;
        public string noteText;
        public string messageType;
        public string dateReceived;
        public string conversationID;
        public int flags;
        public IntPtr originator;
        public int recipCount;
        public IntPtr recips;
        public int fileCount;
        public IntPtr files;
    }

    /// <summary>
    /// Simple MAPI MapiFileDesc (one attachment).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal class MapiFileDesc
    {
        public int reserved;
        public int flags;
        public int position = -1;
        public string path;
        public string name;
        public IntPtr type;
    }
}
