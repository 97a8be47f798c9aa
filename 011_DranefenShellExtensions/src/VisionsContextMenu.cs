using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Dranefen.ShellExtensions
{
    /// <summary>
    /// The Explorer context menu of Visions Photo Editor. Registered for COM (regasm /codebase),
    /// Explorer loads it for files and folders and it starts VisionsPhotoEditor.exe from the folder
    /// the installer records under HKLM\SOFTWARE\Fensalix\Visions Photo Editor.
    /// </summary>
    [ComVisible(true)]
    [Guid("202fb424-03a3-4ff2-874c-1ba2ef8ca67e")]
    [ClassInterface(ClassInterfaceType.None)]
    public class VisionsContextMenu : DranefenContextMenu
    {
        /// <summary>
        /// Name of the handler's key under each shellex\ContextMenuHandlers key.
        /// </summary>
        private const string HandlerName = "VisionsPhotoEditor";

        /// <summary>
        /// The item kinds the menu is registered for: every file and every folder.
        /// </summary>
        private static readonly string[] RegisteredKinds = new string[] { "*", "Directory" };

        private const string ApprovedKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Shell Extensions\Approved";

        private static readonly IntPtr m_ProductIcon = GetTransparentBitmapPtr(Resources.VisionsIcon);

        protected override string MainExecutable
        {
            get { return "VisionsPhotoEditor.exe"; }
        }

        protected override string ProductName
        {
            get { return "Visions Photo Editor"; }
        }

        protected override string RegistryKeyName
        {
            get { return "Visions Photo Editor"; }
        }

        protected override IntPtr ProductIcon
        {
            get { return m_ProductIcon; }
        }

        /// <summary>
        /// The commands the program has command-line switches for. It has none for a slideshow,
        /// a preview of several images, sharing, or the brightness, levels and noise fixes.
        /// </summary>
        protected override SupportedCommands Commands
        {
            get
            {
                return SupportedCommands.AllCommands & ~(SupportedCommands.BeginSlideshow | SupportedCommands.Preview
                    | SupportedCommands.Share | SupportedCommands.FixCommands);
            }
        }

        /// <summary>
        /// Registers the handler for files and folders and approves it, run by regasm.
        /// </summary>
        [ComRegisterFunction]
        public static void Register(Type t)
        {
            string clsid = t.GUID.ToString("B");
            foreach (string kind in RegisteredKinds)
            {
                RegistryKey key = Registry.ClassesRoot.CreateSubKey(kind + @"\shellex\ContextMenuHandlers\" + HandlerName);
                key.SetValue(string.Empty, clsid);
                key.Close();
            }
            RegistryKey approved = Registry.LocalMachine.CreateSubKey(ApprovedKey);
            approved.SetValue(clsid, HandlerName);
            approved.Close();
        }

        [ComUnregisterFunction]
        public static void Unregister(Type t)
        {
            string clsid = t.GUID.ToString("B");
            foreach (string kind in RegisteredKinds)
            {
                Registry.ClassesRoot.DeleteSubKey(kind + @"\shellex\ContextMenuHandlers\" + HandlerName, false);
            }
            RegistryKey approved = Registry.LocalMachine.OpenSubKey(ApprovedKey, true);
            if (approved != null)
            {
                approved.DeleteValue(clsid, false);
                approved.Close();
            }
        }
    }
}
