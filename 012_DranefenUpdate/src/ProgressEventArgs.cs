/*
 * Reports progress across several items: the item now being processed plus the completed and total
 * counts.
 */
namespace Dranefen.Update
{
    public sealed class ProgressEventArgs : ItemUpdateEventArgs
    {
        public ProgressEventArgs(IVersionComparable currentItem, int completedItems, int totalItems)
            : base(currentItem)
        {
            this.completedItems = completedItems;
            this.totalItems = totalItems;
        }

        private int completedItems;
        private int totalItems;

        public int TotalItems
        {
            get { return totalItems; }
        }

        public int CompletedItems
        {
            get { return completedItems; }
        }

        public float PercentsCompleted
        {
            // Computed in float arithmetic: for example, 3 of 4 items gives 75. A total of 0 gives
            // NaN or Infinity rather than an exception.
            get { return ((float)completedItems / (float)totalItems) * 100; }
        }
    }
}
