using System;
using System.Runtime.InteropServices;

namespace Dranefen.General.Mail
{
    /// <summary>
    /// The recipients of a RecipientCollection laid out in unmanaged memory as the
    /// MapiRecipDesc array that MAPISendMail takes.
    /// </summary>
    internal sealed class MapiRecipDescArray : IDisposable
    {
        private IntPtr _handle = IntPtr.Zero;
        private int _count;

        public MapiRecipDescArray(RecipientCollection recipients)
        {
            _count = recipients.Count;
            if (_count == 0)
                return;
            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            _handle = Marshal.AllocHGlobal(size * _count);
            IntPtr ptr = _handle;
            foreach (Recipient recipient in recipients)
            {
                Marshal.StructureToPtr(recipient.ToAPI(), ptr, false);
                ptr = (IntPtr)((long)ptr + size);
            }
        }

        public IntPtr Handle { get { return _handle; } }

        public int Count { get { return _count; } }

        public void Dispose()
        {
            if (_handle == IntPtr.Zero)
                return;
            int size = Marshal.SizeOf(typeof(MapiRecipDesc));
            IntPtr ptr = _handle;
            for (int i = 0; i < _count; i++)
            {
                Marshal.DestroyStructure(ptr, typeof(MapiRecipDesc));
                ptr = (IntPtr)((long)ptr + size);
            }
            Marshal.FreeHGlobal(_handle);
            _handle = IntPtr.Zero;
        }
    }
}
