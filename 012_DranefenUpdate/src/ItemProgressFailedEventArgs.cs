/*
 * Reports that updating one item failed and carries the exception. HandlingMode starts as Cancel,
 * and a handler can change it to steer what the raiser does next.
 */
using System;

namespace Dranefen.Update
{
    public sealed class ItemProgressFailedEventArgs : ItemUpdateEventArgs
    {
        private Exception exception;
        private UpdateErrorHandlingMode mode = UpdateErrorHandlingMode.Cancel;

        public ItemProgressFailedEventArgs(IVersionComparable failedItem, Exception exception)
            : base(failedItem)
        {
            this.exception = exception;
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public UpdateErrorHandlingMode HandlingMode
        {
            get { return mode; }
            set { mode = value; }
        }
    }
}
