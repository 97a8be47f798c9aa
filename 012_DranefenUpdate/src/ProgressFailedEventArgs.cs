/*
 * Event data for a failure reported without an item; it holds only the exception, which is set
 * once and read-only.
 */
using System;

namespace Dranefen.Update
{
    public sealed class ProgressFailedEventArgs : EventArgs
    {
        private Exception exception;

        public ProgressFailedEventArgs(Exception exception)
        {
            this.exception = exception;
        }

        public Exception Exception
        {
            get { return exception; }
        }
    }
}
