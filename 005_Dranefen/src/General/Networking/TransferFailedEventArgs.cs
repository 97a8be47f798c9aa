/*
 * Event data for DownloadFailed, carrying the exception from the download's last failed attempt.
 */
using System;

namespace  Dranefen.General.Networking {
    public sealed class TransferFailedEventArgs : EventArgs {
        private Exception exception;

        public TransferFailedEventArgs(Exception exception) {
            this.exception = exception;
        }

        public Exception Exception {
            get { return exception; }
        }
    }
}
