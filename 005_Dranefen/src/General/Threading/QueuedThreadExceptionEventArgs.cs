using System;

namespace Dranefen.General.Threading
{
    public sealed class QueuedThreadExceptionEventArgs : QueuedThreadEventArgs
    {
        private Exception exception;

        /// <summary>
        /// Thread and exception are stored as given, and null is accepted. Only Exception can
        /// change afterwards.
        /// </summary>
        public QueuedThreadExceptionEventArgs(IQueuedThread thread, Exception exception)
            : base(thread)
        {
            this.exception = exception;
        }

        /// <summary>
        /// Gets or sets the exception. Typically if you handle the exception you should set this value to null.
        /// </summary>
        public Exception Exception { get { return exception; } set { exception = value; } }
    }
}
