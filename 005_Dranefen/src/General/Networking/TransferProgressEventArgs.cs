/*
 * Snapshot of a download's byte counts and speed, made for each progress report, from which a
 * percentage and the time left are computed.
 */
using System;

namespace Dranefen.General.Networking {
    public sealed class TransferProgressEventArgs : EventArgs {
        private long total;
        private long current;
        private float speed;

        public TransferProgressEventArgs(long currentByte, long totalBytes, float speed) {
            this.current = currentByte;
            this.total = totalBytes;
            this.speed = speed;
        }

        public float ProgressPercents {
            // current * 100 is computed as a long before the float division: 250 of 1000 gives 25.
            // A total of 0 gives infinity or NaN rather than an exception.
            get { return (float)(current * 100) / total; }
        }
       
        public long TotalBytes {
            get { return total; }
        }
       
        public long CurrentByte {
            get { return current; }
        }
       
        public float Speed {
            get { return speed; }
        }
      
        /// <summary>
        /// Remaining bytes divided by speed: 1,500,000 left at 500,000 B/s gives 3. With no speed
        /// measured yet (0) it is 0.
        /// </summary>
        public long SecondsLeft {
            get {
                long downloadBytes = total - current;
                long seconds = speed > 0 ? (long)(downloadBytes / speed) : 0;

                return seconds;
            }
        }
    }
}
