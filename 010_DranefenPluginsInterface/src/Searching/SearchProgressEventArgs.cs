/*
 * Adds progress to the file reported by FileAnalyzed: the number of files finished so far, and
 * that count as a fraction of the total.
 */
using System;

namespace Dranefen.PluginsInterface.Searching
{
    /// <summary>
    /// SearchProgressEventArgs
    /// </summary>
    public sealed class SearchProgressEventArgs : SearchResultEventArgs
    {
        private int currentIndex;
        private float progress;

        /// <summary>
        /// SearchProgressEventArgs
        /// </summary>
        public SearchProgressEventArgs(ExaminedFile currentFile, int currentIndex, int totalFiles)
            : base(currentFile)
        {
            this.currentIndex = currentIndex;
            // Computed once here: 3 finished of 12 gives 0.25. SearchLauncher passes its counter
            // after incrementing it and never raises this with zero files.
            this.progress = (float)currentIndex / (float)totalFiles;
        }

        /// <summary>
        /// Progress
        /// </summary>
        public float Progress
        {
            get { return this.progress; }
        }
        /// <summary>
        /// CurrentIndex
        /// </summary>
        public int CurrentIndex
        {
            get { return this.currentIndex; }
        }
    }
}
