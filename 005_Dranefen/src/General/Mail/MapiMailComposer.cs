using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// Opens the default mail program's compose window (Simple MAPI, mapi32.dll) with a subject,
    /// body, recipients and attached files. Failures are reported through MapiDialogError.
    /// </summary>
    public class MapiMailComposer
    {
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int MAPI_USER_ABORT = 1;

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        private string subject;
        private string body;
        private List<string> files = new List<string>();
        private RecipientCollection recipients = new RecipientCollection();
        private Control owner;

        public event EventHandler<MapiDialogErrorEventArgs> MapiDialogError;

        public MapiMailComposer(string subject, string body)
        {
            this.subject = subject;
            this.body = body;
        }

        public List<string> Files { get { return files; } }

        public RecipientCollection Recipients { get { return recipients; } }

        public Control Owner { get { return owner; } }

        public void ShowDialog()
        {
            ShowDialog(null);
        }

        /// <summary>
        /// Blocks until the compose window closes. MAPI runs on its own STA thread; an error is
        /// raised on the calling thread afterwards (a cancelled window is no error).
        /// </summary>
        public void ShowDialog(Control owner)
        {
            this.owner = owner;
            IntPtr hwnd = (owner != null && owner.IsHandleCreated) ? owner.Handle : IntPtr.Zero;
            int result = 0;
            Thread thread = new Thread(delegate() { result = Send(hwnd); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            if (result != 0 && result != MAPI_USER_ABORT && MapiDialogError != null)
                MapiDialogError(this, new MapiDialogErrorEventArgs(result));
        }

        private int Send(IntPtr hwnd)
        {
            MapiMessage message = new MapiMessage();
            message.subject = subject;
            message.noteText = body;
            int fileDescSize = Marshal.SizeOf(typeof(MapiFileDesc));
            using (MapiRecipDescArray recips = recipients.CvToAPI())
            {
                message.recipCount = recips.Count;
                message.recips = recips.Handle;
                message.fileCount = files.Count;
                message.files = files.Count > 0 ? Marshal.AllocHGlobal(fileDescSize * files.Count) : IntPtr.Zero;
                try
                {
                    for (int i = 0; i < files.Count; i++)
                    {
                        MapiFileDesc file = new MapiFileDesc();
                        file.path = files[i];
                        file.name = Path.GetFileName(files[i]);
                        Marshal.StructureToPtr(file, (IntPtr)((long)message.files + i * fileDescSize), false);
                    }
                    try
                    {
                        return MAPISendMail(IntPtr.Zero, hwnd, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                    }
                    catch (DllNotFoundException)
                    {
                        return MapiFunctions32.MAPI_E_FAILURE;
                    }
                }
                finally
                {
                    for (int i = 0; i < files.Count; i++)
                        Marshal.DestroyStructure((IntPtr)((long)message.files + i * fileDescSize), typeof(MapiFileDesc));
                    if (message.files != IntPtr.Zero)
                        Marshal.FreeHGlobal(message.files);
                }
            }
        }
    }
}
