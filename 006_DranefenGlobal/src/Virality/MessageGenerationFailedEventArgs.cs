using System;

namespace Dranefen.Global.Virality
{
    /// <summary>
    /// Why a message could not be generated: 997/998 for local checks, 999 for a transport error,
    /// otherwise the code and message of the service's failed response.
    /// </summary>
    public class MessageGenerationFailedEventArgs : EventArgs
    {
        private readonly int code;
        private readonly string error;

        public MessageGenerationFailedEventArgs(int code, string error)
        {
            this.code = code;
            this.error = error;
        }

        public int Code
        {
            get { return code; }
        }

        public string Error
        {
            get { return error; }
        }
    }
}
