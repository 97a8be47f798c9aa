/*
 * A snapshot of one item's download progress (bytes done and total, speed and seconds left), with
 * every value fixed at construction.
 */
namespace Dranefen.Update
{
    public sealed class ItemUpdateProgressEventArgs : ItemUpdateEventArgs
    {
        private long bytesCompleted;
        private long totalBytes;
        private float speed;
        private long secondsLeft;

        public ItemUpdateProgressEventArgs(IVersionComparable item, long bytesCompleted, long totalBytes, float speed, long secondsLeft)
            : base(item)
        {
            this.bytesCompleted = bytesCompleted;
            this.totalBytes = totalBytes;
            this.speed = speed;
            this.secondsLeft = secondsLeft;
        }

        public long TotalBytes
        {
            get { return totalBytes; }
        }

        public long BytesCompleted
        {
            get { return bytesCompleted; }
        }

        public float Speed
        {
            get { return speed; }
        }

        /// <summary>
        /// Computed from the byte counts in float arithmetic: for example, 512 of 2048 bytes gives
        /// 25. A totalBytes of 0 gives Infinity or NaN instead of throwing, because the division is
        /// done in floats.
        /// </summary>
        public float PercentsCompleted
        {
            get { return ((float)bytesCompleted / (float)totalBytes) * 100; }
        }

        public long SecondsLeft
        {
            get { return secondsLeft; }
        }
    }
}
